using de.BrileTia.CodeGenerator.CCpp;
using System;
using System.IO;

namespace de.BrileTia.CodeGenerator
{
  /// <summary>
  /// Separates content by an empty line.
  /// </summary>
  public sealed class Separator : IInclude
  {
    /// <summary>
    /// Shared mutable static field; the class holds no state, so one instance serves every use.
    /// </summary>
    public static Separator Instance = new Separator();

    /// <summary>
    /// Emits nothing itself; the join between includes supplies the blank line.
    /// </summary>
    void IWriteValueToTextWriter<IInclude>.WriteValue( TextWriter writer, Int32 indents )
    {
      // Write nothing
    }
  }
}
