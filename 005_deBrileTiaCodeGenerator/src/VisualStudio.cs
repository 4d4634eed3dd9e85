/*
 * Provides the Windows-1252 encoding that CodeFileGenerator writes files with by default.
 */
using System.Text;

namespace de.BrileTia.CodeGenerator
{
  public static class VisualStudio
  {
    public static Encoding DefaultEncoding { get; } = Encoding.GetEncoding( 1252 );
  }
}
