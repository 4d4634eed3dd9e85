/*
 * Bit flags for trace levels; All combines the four non-zero flags into 15.
 */
using System;

namespace de.BrileTia.Core.Diagnostics
{
	[Flags]
	public enum TraceFilterOptions
	{
		None = 0,
		Normal = 1 << 0,
		Information = 1 << 1,
		Warning = 1 << 2,
		Error = 1 << 3,

		All = 0 | 1 | 2 | 4 | 8
	}
}
