/*
 * Bit flags that adjust conversion during mapping, such as UTC date handling.
 */
using System;

namespace de.BrileTia.Core.Mapper
{
	[Flags]
	public enum MapConversionFlags
	{
		None				    = 0x00000001,
        UTCDateTime             = 0x00000002,
        IgnoreDirection         = 0x00000004,
	}
}
