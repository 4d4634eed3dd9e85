/*
 * Produces a file by filling a text template. The template is read once at construction from a
 * string, a byte array or a stream. At generation time, each '{{key}}' is replaced by its value
 * from PlaceholderValues and the result is written as the body. Create builds a private
 * implementation with a fixed path and dictionary, so a one-off template needs no subclass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace de.BrileTia.CodeGenerator
{
  public abstract class FromTemplateWithPlaceholdersGenerator : CodeFileGenerator
  {
    public abstract IReadOnlyDictionary<String, String> PlaceholderValues { get; }


    public FromTemplateWithPlaceholdersGenerator( String templateString ) : this( templateString, templateStringBytes: null, templateStream: null ) { }
    public FromTemplateWithPlaceholdersGenerator( Byte[] templateStringBytes ) : this( templateString: null, templateStringBytes, templateStream: null ) { }
    public FromTemplateWithPlaceholdersGenerator( Stream templateStream ) : this( templateString: null, templateStringBytes: null, templateStream ) { }
    /// <summary>
    /// A given string is used as is. Otherwise a byte array is wrapped in a stream that this
    /// constructor owns and disposes, while a caller's stream is read but left open.
    /// </summary>
    private FromTemplateWithPlaceholdersGenerator( String templateString, Byte[] templateStringBytes, Stream templateStream )
    {
      if (templateString == null)
      {
        var disposeStream = false;
        try
        {
          if (templateStringBytes != null)
          {
            disposeStream = true;
            templateStream = new MemoryStream( templateStringBytes );
          }

          // Encoding is the virtual property, so an override is called here before the subclass
          // constructor body has run; a byte order mark in the template takes precedence over it.
          using (var textReader = new StreamReader( templateStream, Encoding, detectEncodingFromByteOrderMarks: true, bufferSize: 4098, leaveOpen: true ))
            templateString = textReader.ReadToEnd();
        }
        finally
        {
          if (disposeStream)
            templateStream?.Dispose();
        }
      }

      TemplateString = templateString ?? throw new AggregateException( "String template can not be created! All supplied values are null!"
                                                              , new ArgumentNullException( nameof( templateString ) )
                                                              , new ArgumentNullException( nameof( templateStringBytes ) )
                                                              , new ArgumentNullException( nameof( templateStream ) ) );
    }

    public String TemplateString { get; }


    /// <summary>
    /// These public overloads are instance methods that forward to the static Create; the generator
    /// they return does not depend on this instance.
    /// </summary>
    public FromTemplateWithPlaceholdersGenerator Create( String filePath, Dictionary<String, String> placeholderValues, String templateString )
      => Create( filePath, placeholderValues, templateString, templateStringBytes: null, templateStream: null );
    public FromTemplateWithPlaceholdersGenerator Create( String filePath, Dictionary<String, String> placeholderValues, Byte[] templateStringBytes )
      => Create( filePath, placeholderValues, templateString: null, templateStringBytes, templateStream: null );
    public FromTemplateWithPlaceholdersGenerator Create( String filePath, Dictionary<String, String> placeholderValues, Stream templateStream )
      => Create( filePath, placeholderValues, templateString: null, templateStringBytes: null, templateStream );


    /// <summary>
    /// Creates a FromTemplateWithPlaceholders Writer that generates the code template by reading it on instance creation.
    /// </summary>
    /// <param name="filePath">Path of the resulting file</param>
    /// <param name="placeholderValues">A dictionary that provides a value per placeholder. Every placeholder is written as '{{placeholderName}}'</param>
    /// <param name="templateString">A String with the template. Only one value of 'templateString', 'templateStringBytes' or 'templateStream' should be non-null!</param>
    /// <param name="templateStringBytes">A Byte[] with the template. Only one value of 'templateString', 'templateStringBytes' or 'templateStream' should be non-null!</param>
    /// <param name="templateStream">A Stream with the template. Only one value of 'templateString', 'templateStringBytes' or 'templateStream' should be non-null!</param>
    protected static FromTemplateWithPlaceholdersGenerator Create( String filePath, Dictionary<String, String> placeholderValues
                                                                         , String templateString, Byte[] templateStringBytes, Stream templateStream )
    {
      // Only filePath is checked for null; a null dictionary makes the generated body empty.
      return new Implementation( filePath, placeholderValues, templateString, templateStringBytes, templateStream );
    }


    protected virtual String GetTemplateWithReplacedValues()
    {
      // Without a dictionary the body is empty, not the unfilled template.
      if (PlaceholderValues == null)
        return String.Empty;

      var sb = new StringBuilder( TemplateString );

      // Reserves room for the text to double in length during replacement; StringBuilder grows
      // further on its own if needed.
      sb.EnsureCapacity( TemplateString.Length * 2 );

      // Replacements run in the dictionary's enumeration order over text already replaced, with
      // ordinal, case-sensitive matching, so a value containing '{{other}}' can be replaced by a
      // later key. For example, 'Hi {{name}}' with name=World gives 'Hi World'.
      foreach (var kvp in PlaceholderValues)
      {
        var placeholder = "{{" + kvp.Key + "}}";
        sb.Replace( placeholder, kvp.Value );
      }
      return sb.ToString();
    }

    protected override void WriteBody( TextWriter writer, int indents )
    {
      var str = GetTemplateWithReplacedValues();

      writer.Write( str );
    }


    private class Implementation : FromTemplateWithPlaceholdersGenerator
    {
      public Implementation( String filePath, Dictionary<String, String> placeholderValues, String templateString, Byte[] templateStringBytes, Stream templateStream )
        : base( templateString, templateStringBytes, templateStream )
      {
        // A null path fails at construction, not at generation.
        FilePath           = filePath         ?? throw new ArgumentNullException( nameof( filePath ) );
        PlaceholderValues  = placeholderValues;
      }


      public override String FilePath { get; }
      public override IReadOnlyDictionary<String, String> PlaceholderValues { get; }
    }
  }
}
