/*
 * Writes one nested C++ namespace block for each part of Namespace. Each level of nesting is
 * indented one step deeper than the last. For a namespace with the parts a and b, the header
 * writes "namespace a {" at indent 0 and "namespace b {" at indent 1, so the body starts at indent
 * 2.
 */
using System.IO;
using de.BrileTia.Core;

namespace de.BrileTia.CodeGenerator.CCpp
{
	public abstract class CPPGenerator : CCppGeneratorBase, IHaveNamespace
	{
		public abstract NamespaceDefinition Namespace { get; }

		/// <summary>
		/// Writes one closing brace for each remaining indent level down to zero, so indents
		/// reaches the base footer as 0.
		/// </summary>
		protected override void WriteFooter(TextWriter writer, int indents)
		{
			if (Namespace != null)
			{
				while (indents > 0)
				{
					indents--;
					writer.WriteIndents(indents);
					writer.WriteLine("}");
				}
			}

			base.WriteFooter(writer, indents);
		}

		protected override void WriteHeader(TextWriter writer, ref int bodyIdents)
		{
			base.WriteHeader(writer, ref bodyIdents);

			if (Namespace != null)
			{
				foreach (var ns in Namespace)
				{
					writer.WriteIndents(bodyIdents);
					writer.Write("namespace ");
					writer.WriteLine(ns);

					writer.WriteIndents(bodyIdents);
					writer.WriteLine("{");

					bodyIdents++;
				}
			}
		}
	}
}
