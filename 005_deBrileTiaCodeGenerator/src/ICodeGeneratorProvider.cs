/*
 * Supplies a sequence of code generators for a caller to enumerate.
 */
using System.Collections.Generic;

namespace de.BrileTia.CodeGenerator
{
	public interface ICodeGeneratorProvider
	{
		IEnumerable<ICodeGenerator> GetGenerators();
	}
}
