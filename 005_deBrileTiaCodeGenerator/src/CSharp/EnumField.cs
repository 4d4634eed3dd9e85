/*
 * Writes one enum member: its attributes on their own lines, then the indented name and, when
 * Value is set, ' = ' and the value's text; the enum writer adds the separating comma.
 */
using System;
using System.IO;
using de.BrileTia.Core;

namespace de.BrileTia.CodeGenerator.CSharp
{
  /// <summary>
  /// Defines a C# enum field.
  /// </summary>
  public class EnumField : CSharpMemberBase<EnumField>
  {
    public EnumField( String name ) : base( name ) { }


    public Object Value { get; set; }


    public override void WriteValue( TextWriter writer, Int32 indents )
    {
      this.WriteAttributes( writer, indents );

      writer.WriteIndents( indents );

      writer.Write( Name );

      if (Value != null)
      {
        writer.Write( " = " );
        writer.Write( Value );
      }
    }
  }
}
