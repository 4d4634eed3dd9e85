/*
 * Contract for a generator that produces its output when Generate is called.
 */
using System.Reflection.Emit;

namespace de.BrileTia.CodeGenerator
{
	public interface ICodeGenerator
	{
		void Generate();
	}
}
