/*
 * Pairs an optional source-info holder with a source of string key-value infos.
 */
using System.Collections.Generic;

namespace de.BrileTia.CodeGenerator
{
	public interface IHaveSourceInfo
	{
		ISourceInfo? SourceInfo { get; set; }
	}

	public interface ISourceInfo
	{
		Dictionary<string, string> GetInfos();
	}
}
