/*
 * Adds C# file framing to the base file generator. After the base header it writes sorted,
 * de-duplicated using directives, opens the namespace block and raises the body indent by one. The
 * footer closes that block before the base footer runs. Directives come from the Using list plus
 * whatever a subclass adds in AddAdditionalUsings, keyed by namespace text so that repeats
 * collapse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using de.BrileTia.Core;

namespace de.BrileTia.CodeGenerator.CSharp
{
  public abstract class CSharpGeneratorBase : CodeFileGenerator, IHaveNamespace
  {
    public abstract NamespaceDefinition Namespace { get; }

    /// <summary>
    /// Created empty on first read, so callers can add items without a null check; after setting
    /// null, the next read creates a new list.
    /// </summary>
    public List<Using> Using { 
      get
      {
        if (_Using == null)
          _Using = new List<Using>();
        return _Using;
      }
      set => _Using = value;
    }
    private List<Using> _Using;

    public virtual String GetNameOfDotNetType( Type type ) => type.Name;

    protected virtual void AddAdditionalUsings( Usings usings )
    {
    }

    protected override void WriteFooter( TextWriter writer, Int32 indents )
    {
      // The header raised the indent by one for the namespace block, so the closing brace goes one
      // level further out.
      indents--;

      writer.WriteIndents( indents );
      writer.WriteLine( "}" );

      base.WriteFooter( writer, indents );
    }

    protected override void WriteHeader( TextWriter writer, ref Int32 bodyIdents )
    {
      base.WriteHeader( writer, ref bodyIdents );

      WriteUsings( writer, bodyIdents );

      writer.Write( "namespace " );
      writer.Write( Namespace.ToStringCSharp() );
      writer.WriteLine();

      writer.WriteLine( "{" );

      bodyIdents++;
    }

    protected virtual void WriteUsings( TextWriter writer, Int32 indents )
    {
      // The set is rebuilt on every call, so directives added through AddAdditionalUsings never
      // end up in the Using list.
      var usings = new Usings( Using );
      AddAdditionalUsings( usings );

      foreach (var ns in usings.GetOrderedList())
      {
        writer.Write( "using " );
        writer.Write( ns );
        writer.WriteLine( ";" );
      }

      // The blank line is written only after at least one directive, so an empty set leaves no gap
      // before the namespace line.
      if (usings.HasItems)
        writer.WriteLine();
    }


    public sealed class Usings
    {
      private readonly HashSet<String> usingStrings = new HashSet<String>();


      internal Usings( IEnumerable<Using> initial )
      {
        AddRange( initial );
      }


      internal Boolean HasItems => usingStrings.Count > 0;


      public Boolean Add( Using item )
      {
        if (item == null)
          return false;

        if (item.Namespace == null)
          return false;

        var str = item.Namespace.ToStringCSharp();
        // HashSet.Add returns false for text already present, so two items both in System give a
        // single 'using System;'.
        return usingStrings.Add( str );
      }

      public void AddRange( IEnumerable source)
      {
        if (source == null)
          return;

        // Items that are neither Using nor IHaveType are skipped; IHaveType items go through
        // Using.From first.
        foreach (var item in source)
        {
          if (item is Using u)
            Add( u );
          else if (item is IHaveType t)
            Add( de.BrileTia.CodeGenerator.CSharp.Using.From( t ) );
        }
      }


      internal IEnumerable<String> GetOrderedList()
      {
        // Sorted with the default string comparer, so the output order does not depend on the
        // order items were added.
        return usingStrings.OrderBy( i => i );
      }
    }
  }
}
