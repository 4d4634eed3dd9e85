/*
 * Writes a single C/C++ include directive, using quotes or angle brackets, without a trailing
 * newline.
 */
using System;
using System.IO;

namespace de.BrileTia.CodeGenerator.CCpp
{
	public sealed class Include : IInclude
	{
		public Include(string file,IncludeSyntaxType syntaxType = IncludeSyntaxType.AngleBrackets)
		{
			File = file;
			Syntax = syntaxType;
		}
		/// <summary>
		/// This constructor leaves File null, so WriteValue throws until File is assigned.
		/// </summary>
		public Include()
		{

		}

		/// <summary>
		/// Relative oder Absolute Path
		/// </summary>
		public string File { get; set; }
		public IncludeSyntaxType Syntax { get; set; }

		/// <summary>
		/// The indents argument is ignored. Any syntax other than Quotes produces angle brackets.
		/// </summary>
		public void WriteValue(TextWriter writer, int indents)
		{
			if (String.IsNullOrEmpty(File))
				throw new InvalidOperationException($"'{nameof(File)}' is null or empty!");

			writer.Write("#include ");
			writer.Write(Syntax == IncludeSyntaxType.Quotes ? '\"' : '<');
			writer.Write(File);
			writer.Write(Syntax == IncludeSyntaxType.Quotes ? '\"' : '>');
		}
	}
}
