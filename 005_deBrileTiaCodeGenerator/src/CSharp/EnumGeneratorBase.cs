/*
 * Writes an enum body on top of TypeGenerator: the fields from GetFields are joined by a comma, a
 * line break and a blank line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using de.BrileTia.Core;
using de.BrileTia.Core.Text;

namespace de.BrileTia.CodeGenerator.CSharp
{
  /// <summary>
  /// Defines a C# enum type.
  /// </summary>
  public abstract class EnumGeneratorBase : TypeGenerator
  {
    protected abstract IEnumerable<EnumField> GetFields();

    public override Type BaseType => typeof( int );

    public sealed override ObjectType ObjectType => ObjectType.Enum;

    protected override void WriteBaseTypeValue( TextWriter writer, Int32 indents )
    {
      // int is the enum default, so only other base types, such as long, are written in the
      // declaration.
      if (BaseType == typeof(int) || BaseType == null)
        return;

      base.WriteBaseTypeValue( writer, indents );
    }

    protected sealed override void WriteBody( TextWriter writer, Int32 indents )
    {
      var wroteAny = false;

      JoinHelper.Join( GetFields(), () =>
      {
        writer.WriteLine( ',' );
        writer.WriteLine();
      }, f =>
      {
        wroteAny = true;
        f.WriteValue( writer, indents );
      } );

      // The last field gets its line break only if there was a field, so an empty enum adds no
      // blank line.
      if (wroteAny)
        writer.WriteLine();
    }
  }
}
