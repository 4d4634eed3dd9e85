/*
 * Exposes a header string and read-only named properties of a generator.
 */
using System.Collections.Generic;

namespace de.BrileTia.CodeGenerator
{
	public interface ICodeGeneratorInfos
	{
		IReadOnlyDictionary<string, object> GeneratorProperties { get; }
		string Header { get; }
	}
}
