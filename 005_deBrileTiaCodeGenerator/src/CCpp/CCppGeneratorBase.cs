using System.IO;
using de.BrileTia.Core;

namespace de.BrileTia.CodeGenerator.CCpp
{
	/// <summary>
	/// Common base class for all generator that needs includes and pragma once
	/// </summary>
	public abstract class CCppGeneratorBase : CodeFileGenerator
	{
		private System.Collections.Generic.List<IInclude>? _Includes;

		public System.Collections.Generic.List<IInclude> Includes { get => _Includes ??= new(); set => _Includes = value; }


		protected override void WriteHeader(TextWriter writer, ref int bodyIdents)
		{
			//write pragma once
			writer.WriteLine("#pragma once");

			base.WriteHeader(writer, ref bodyIdents);

			//write includes without indends and a line break after writing block
			WriteIncludes(writer);
		}

		protected virtual void WriteIncludes(TextWriter writer)
		{
			// An empty list writes nothing, not even the separating blank line.
			if (Includes.IsEmpty())
				return;

			foreach (var inc in Includes)
			{
				inc.WriteValue(writer, 0);
				writer.WriteLine();
			}

			writer.WriteLine(); // line break after includes
		}
	}
}
