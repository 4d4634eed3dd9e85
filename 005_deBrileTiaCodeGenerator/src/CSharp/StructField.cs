/*
 * Describes one field of a generated struct. WriteValue writes the field's attributes and then
 * "TypeStr Name" at the given indent.
 */
using System.Diagnostics;
using System.IO;
using de.BrileTia.Core;

namespace de.BrileTia.CodeGenerator.CSharp
{
	[DebuggerDisplay("{TypeStr} {Name}")]
	public class StructField : CSharpMemberBase<StructField>
	{
		public StructField(string typeStr, int? size, string name, string comment) : base(name)
		{
			TypeStr = typeStr;
			Size = size;
			Comment = comment;
		}

		/// <summary>
		/// Size when array
		/// </summary>
		public int? Size { get; }

		public string TypeStr { get; }

		/// <summary>
		/// Writes no semicolon. StructGenerator appends the ';' and the line break after each
		/// field.
		/// </summary>
		public override void WriteValue(TextWriter writer, int indents)
		{
			MemberAttibuteWriter.WriteAttributes(this, writer, indents);

			writer.WriteIndents(indents);
			writer.Write(TypeStr);
			writer.Write(' ');
			writer.Write(Name);
		}
	}
}
