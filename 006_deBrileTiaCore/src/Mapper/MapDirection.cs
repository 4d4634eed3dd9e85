/*
 * Flags for mapping direction; Both is 3, and Auto is -1, which has every bit set.
 */
using System;

namespace de.BrileTia.Core.Mapper
{
	[Flags]
    public enum MapDirection
	{
		Auto						= -1,
		None						=  0,
		ToObject					=  1 << 0,
		FromObject					=  1 << 1,
		Both						= ToObject | FromObject
	}
}
