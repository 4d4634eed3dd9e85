/*
 * Drives text generation. Generate gets a writer, writes header, body and footer in that order,
 * and disposes the writer. The header is a comment box with a notice and a table of time, user and
 * machine, assembly location and name, and generator type, which subclasses can extend.
 * WriteHeader may raise the indent that body and footer receive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using de.BrileTia.Core;
using de.BrileTia.Core.Text;

namespace de.BrileTia.CodeGenerator
{
  /// <summary>
  /// Generates text via a TextWriter.
  /// </summary>
  public abstract class TextWriterCodeGenerator : ICodeGenerator, IHaveSourceInfo
  {
    protected abstract TextWriter GetTextWriter();

    public ISourceInfo SourceInfo { get; set; }

    /// <summary>
    /// Writes all generated information into the TextWriter returned by 'GetTextWriter'.
    /// </summary>
    public void Generate()
    {
      // Disposing the writer flushes and closes a file stream; the indent set by the header passes
      // unchanged to body and footer.
      using (var writer = GetTextWriter())
      {
        var bodyIndents = 0;

        // Write Header
        WriteHeader( writer, ref bodyIndents );

        // Write everthing
        WriteBody( writer, bodyIndents );

        WriteFooter( writer, bodyIndents );
      }
    }


    protected virtual Dictionary<String, String> GetAdditionalHeaderBoxTableValues() => null;

    /// <summary>
    /// Writes the body into the writer, with provided level of indents.
    /// </summary>
    protected abstract void WriteBody( TextWriter writer, Int32 indents );

    protected virtual void WriteFooter( TextWriter writer, Int32 indents )
    {
    }

    /// <summary>
    /// Writes the header box into the given text writer.
    /// </summary>
    protected virtual void WriteHeader( TextWriter writer, ref Int32 bodyIdents )
    {
      // A German notice that the file is generated automatically and that edits will be
      // overwritten.
      var commentText = "Diese Datei wird automatisch generiert. Alle Änderungen werden überschrieben!";
      
      var tableStrings = GetHeaderBoxTableValues();

      WriteHeaderBox( writer, commentText, tableStrings );

      writer.WriteLine();
    }

    protected virtual void WriteHeaderBox( TextWriter writer, String headerText, Dictionary<String, String> headerTable )
    {
      HeaderBox.WriteHeaderBox( writer, headerText, BorderCharacters.SourceCodeComment, maxWith: 100, headerTable );
    }

    private Dictionary<String, String> GetHeaderBoxTableValues()
    {
      var myType = GetType();

      // DateTime.Now makes the header differ on every run, even when the body is unchanged.
      var tableStrings = new Dictionary<String, String>
      {
        { "Generiert am", DateTime.Now.ToString() },
        { "Durch", Environment.UserName + "@" + Environment.MachineName },
        { "Speicherort", myType.Assembly.Location },
      };

      var assemblyName = myType.Assembly.FullName;
      var commaIndex = assemblyName.IndexOf( ',' );
      // FullName has the form 'Name, Version=…, Culture=…, PublicKeyToken=…', so cutting at the
      // first comma keeps just the simple name.
      if (commaIndex > 0)
        assemblyName = assemblyName.Substring( startIndex: 0, length: commaIndex );
      tableStrings.Add( "Assembly", assemblyName );

      tableStrings.Add( "Generator", myType.FullName );

      var additional = GetAdditionalHeaderBoxTableValues();
      if (additional != null)
        tableStrings.AddRange( additional );

      return tableStrings;
    }
  }
}
