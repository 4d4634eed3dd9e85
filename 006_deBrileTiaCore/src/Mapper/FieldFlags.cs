/*
 * Bit flags describing a mapped field, such as primary key or case-insensitive field lookup.
 */
using System;

namespace de.BrileTia.Core.Mapper
{
	[Flags]
	public enum FieldFlags
	{
		None						= 1 << 0,
		PrimaryKey					= 1 << 1,
		SetStringToNullIfEmpty		= 1 << 2,
		IgnoreCaseOnFieldSearch		= 1 << 3
	}
}
