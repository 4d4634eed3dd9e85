/*
 * Sends a generator's text to a file. A relative FilePath is resolved against the current
 * directory and echoed to the console. The file is then created or overwritten with Encoding,
 * unless console mode is on, in which case the text goes to standard output.
 */
using System;
using System.IO;
using System.Text;

namespace de.BrileTia.CodeGenerator
{
  public abstract class CodeFileGenerator : TextWriterCodeGenerator
  {
    public abstract String FilePath { get; }

    protected virtual Encoding Encoding => VisualStudio.DefaultEncoding;

    protected static String GetFileNameFromTypeName( Type type, String extension )
    {
      var name = type.Name;

      // For example, type 'EnumsGenerator' with extension 'cs' gives 'Enums.cs'.
      if (name.EndsWith( "Generator" ))
        name = name.Substring( startIndex: 0, length: name.Length - "Generator".Length );

      if (!extension.StartsWith( "." ))
        extension = "." + extension;

      return name + extension;
    }
    protected static String GetFileNameFromTypeName<T>( String extension ) where T : CodeFileGenerator => GetFileNameFromTypeName( typeof( T ), extension );

    protected String GetFileNameFromTypeName( String extension ) => GetFileNameFromTypeName( GetType(), extension );

    protected override TextWriter GetTextWriter()
    {
      var filePath = FilePath;
      if (!Path.IsPathRooted( filePath ))
        filePath = Path.Combine( Directory.GetCurrentDirectory(), filePath );

      Console.WriteLine( " => " + filePath );

      if (Generators.UseCodeToConsole)
        return Console.Out;

      // FileShare.None refuses other opens of the file while it is being written.
      return new StreamWriter( new FileStream( filePath, FileMode.Create, FileAccess.Write, FileShare.None ), Encoding );
    }
  }
}
