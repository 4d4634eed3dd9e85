/*
 * Emits the body of a generated struct from the fields that subclasses supply. It also renders the
 * constructor arguments of a StructLayout attribute as source text.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using de.BrileTia.Core.Text;

namespace de.BrileTia.CodeGenerator.CSharp
{
	public abstract class StructGenerator : TypeGenerator
	{
		public sealed override ObjectType ObjectType => ObjectType.Struct;

		protected abstract IEnumerable<StructField> GetFields();

		protected sealed override void WriteBody(TextWriter writer, int indents)
		{
			// Join gets writer.WriteLine as its separator action. wroteAny records whether any
			// field was written, so the trailing blank line is emitted only when the field list is
			// not empty.
			var wroteAny = false;
			GetFields().Join(
				writer.WriteLine,
				f =>
				{
					wroteAny = true;
					f.WriteValue(writer, indents);
					writer.WriteLine(';');
				});

			if (wroteAny)
				writer.WriteLine();
		}
	}

	public sealed class StructLayoutAttributeWriter : MemberAttribute<StructLayoutAttribute>
	{
		public StructLayoutAttributeWriter(StructLayoutAttribute attr):base(attr)
		{

		}

		/// <summary>
		/// A CharSet of 0 is written as Ansi. Sequential layout with Pack 4 gives
		/// "LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4".
		/// </summary>
		protected override string GetConstructorContent(StructLayoutAttribute instance) =>
			$"{nameof(LayoutKind)}.{instance.Value}, {nameof(CharSet)} = {nameof(CharSet)}.{(instance.CharSet == 0 ? CharSet.Ansi : instance.CharSet)}, {nameof(instance.Pack)} = {instance.Pack}";
	}
}
