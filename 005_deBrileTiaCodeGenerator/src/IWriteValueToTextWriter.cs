/*
 * Self-referencing contract for values that write themselves to a TextWriter at an indent.
 */
using System.IO;

namespace de.BrileTia.CodeGenerator
{
	public interface IWriteValueToTextWriter<T> where T: IWriteValueToTextWriter<T>
	{
		void WriteValue(TextWriter? writer, int indents);
	}
}
