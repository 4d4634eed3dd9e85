using System;
using System.IO;

namespace de.BrileTia.CodeGenerator.CCpp
{
	public abstract class CGenerator : CCppGeneratorBase
	{
		protected virtual bool WriteExternCBlock
		{
			get
			{
				// Only the extensions .c, .C, .h and .H turn the block on. A path without an
				// extension throws instead.
				var ext = Path.GetExtension(FilePath);

				if (string.IsNullOrWhiteSpace(ext))
					throw new InvalidOperationException("Der Dateipfad endet nicht mit einer Dateiendung!");

				return ext == ".c" || ext == ".C" || ext == ".h" || ext == ".H";
			}
		}

		/// <summary>
		/// Emits "};" under a __cplusplus guard so that it matches the opening written by
		/// WriteHeader.
		/// </summary>
		protected override void WriteFooter(TextWriter writer, int indents)
		{
			if (WriteExternCBlock)
			{
				writer.WriteLine();
				writer.WriteLine("#if defined(__cplusplus)");
				writer.WriteLine("};");
				writer.WriteLine("#endif");
			}

			base.WriteFooter(writer, indents);
		}

		protected override void WriteHeader(TextWriter writer, ref int bodyIdents)
		{
			base.WriteHeader(writer, ref bodyIdents);

			if (WriteExternCBlock)
			{
				writer.WriteLine("#if defined(__cplusplus)");
				writer.WriteLine("extern \"C\"");
				writer.WriteLine("{");
				writer.WriteLine("#endif");
				writer.WriteLine();
			}
		}
	}
}
