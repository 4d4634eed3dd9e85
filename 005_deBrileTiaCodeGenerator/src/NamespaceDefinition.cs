/*
 * Holds a namespace as an ordered, read-only list of name parts, given directly or parsed from
 * text, and prints them joined by a delimiter, with '.' for C#.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace de.BrileTia.CodeGenerator
{
  public sealed class NamespaceDefinition : IReadOnlyCollection<String>
  {
    public NamespaceDefinition( params String[] parts )
    {
      Parts = new ReadOnlyCollection<String>( parts );
    }

    private NamespaceDefinition( List<String> parts )
    {
      Parts = new ReadOnlyCollection<String>( parts );
    }


    public Int32 Count => Parts.Count;

    public ReadOnlyCollection<String> Parts { get; }


    public static implicit operator NamespaceDefinition( String str ) => Parse( str );

    /// <summary>
    /// Both '.' and ':' split parts and empty parts are dropped, so 'A::B.C' and '.A.B.C.' both
    /// give A, B, C, printed for C# as 'A.B.C'. A null string throws at str.Length.
    /// </summary>
    public static NamespaceDefinition Parse( String str )
    {
      var list = new List<String>();
      var sb = new StringBuilder( str.Length );

      for (var i = 0; i < str.Length; i++)
      {
        var c = str[i];

        if (c == ':' || c == '.')
        {
          if (sb.Length > 0)
          {
            list.Add( sb.ToString() );
            sb.Clear();
          }
        }
        else
          sb.Append( c );
      }

      if (sb.Length > 0)
      {
        list.Add( sb.ToString() );
        sb.Clear();
      }

      return new NamespaceDefinition( list );
    }


    public IEnumerator<String> GetEnumerator() => Parts.GetEnumerator();

    public String ToString( String delimiter )
      => String.Join( delimiter, Parts );

    public String ToStringCSharp() => ToString( "." );

    IEnumerator IEnumerable.GetEnumerator() => Parts.GetEnumerator();
  }
}
