/*
 * Writes attributes, each in brackets. With an indent count, each one sits on its own indented
 * line. Without one, they are joined by spaces on the current line with no line break at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using de.BrileTia.Core;
using de.BrileTia.Core.Text;

namespace de.BrileTia.CodeGenerator.CSharp
{
  public static class MemberAttibuteWriter
  {
    public static void WriteAttributes( this ICSharpMember member, TextWriter writer, Int32? indents )
    {
      WriteAttributes( member?.Attributes, writer, indents );
    }

    public static void WriteAttributes( this IEnumerable<MemberAttribute> attributes, TextWriter writer, Int32? indents )
    {
      if (attributes.IsEmpty())
        return;

      // Only the first attribute is indented here; the separator indents each following one after
      // its line break.
      if (indents != null)
        writer.WriteIndents( indents.Value );

      JoinHelper.Join( attributes
                     , writeSeperator: () =>
                     {
                       if (indents != null)
                       {
                         writer.WriteLine();
                         writer.WriteIndents( indents.Value );
                       }
                       else
                         writer.Write( ' ' );
                     }, writeValue: item =>
                     {
                       writer.Write( '[' );
                       item.WriteValue( writer, indents ?? 0 );
                       writer.Write( ']' );
                     } );

      if (indents != null)
        writer.WriteLine();
    }
  }
}
