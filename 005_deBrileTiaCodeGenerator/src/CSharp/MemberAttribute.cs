/*
 * Models a C# attribute for generated code. Its name is written without a trailing 'Attribute',
 * and subclasses may append an argument list. It is built either from a Type, which writes only
 * the name, or from an attribute instance plus a function that renders its constructor arguments,
 * which the generic subclass wraps in parentheses.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace de.BrileTia.CodeGenerator.CSharp
{
  [DebuggerDisplay( "{AttributeName}" )]
  public abstract class MemberAttribute : IWriteValueToTextWriter<MemberAttribute>
  {
    public abstract String AttributeName { get; }


    public static MemberAttribute From( Type t ) => new AttributeFromType( t );

    public static MemberAttribute From<T>( T instance, Func<T, String> getConstructorString ) where T : Attribute => new AttributeFromAttibute<T>( instance, getConstructorString );

    public static MemberAttribute From<T>( Func<T, String> getConstructorString ) where T : Attribute, new() => new AttributeFromAttibute<T>( new T(), getConstructorString );


    /// <summary>
    /// Lets a Type stand wherever a MemberAttribute is expected, so adding typeof(FlagsAttribute)
    /// to a member's Attributes writes '[Flags]'.
    /// </summary>
    public static implicit operator MemberAttribute( Type t ) => From( t );


    public void WriteValue( TextWriter writer, Int32 indents )
    {
      var name = AttributeName;
      const String AttrWord = "Attribute";
      // For example, 'SerializableAttribute' is written as 'Serializable'.
      if (name.EndsWith( AttrWord ))
        name = name.Substring( startIndex: 0, length: name.Length - AttrWord.Length );

      writer.Write( name );

      WriteConstructor( writer, indents );
    }

    protected virtual void WriteConstructor( TextWriter writer, Int32 indents )
    {
    }


    [DebuggerDisplay( "{Type}" )]
    private sealed class AttributeFromType : MemberAttribute, IHaveType
    {
      public AttributeFromType( Type type )
      {
        Type = type;
      }

      public override String AttributeName => Type.Name;
      public Type Type { get; }
    }

    private sealed class AttributeFromAttibute<T> : MemberAttribute<T> where T : Attribute
    {
      private readonly Func<T, String> getConstructorString;


      public AttributeFromAttibute( T instance, Func<T, String> getConstructorString ) : base( instance )
      {
        this.getConstructorString = getConstructorString;
      }

      /// <summary>
      /// With a null function the content is null, which writes nothing and leaves empty
      /// parentheses.
      /// </summary>
      protected override String GetConstructorContent( T instance ) => getConstructorString?.Invoke( instance );
    }
  }

  [DebuggerDisplay( "{Instance}" )]
  public abstract class MemberAttribute<T> : MemberAttribute, IHaveType where T : Attribute
  {
    public MemberAttribute( T instance )
    {
      Instance = instance;
    }


    public sealed override String AttributeName => Type.Name;

    public T Instance { get; }
    public Type Type { get => typeof( T ); }


    protected abstract String GetConstructorContent( T instance );
    /// <summary>
    /// Sealed, so every instance-based attribute writes its parentheses even when the content is
    /// empty.
    /// </summary>
    protected sealed override void WriteConstructor( TextWriter writer, int indents )
    {
      writer.Write( "(" );
      writer.Write( GetConstructorContent( Instance ) );
      writer.Write( ")" );
    }
  }
}
