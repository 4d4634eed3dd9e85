/*
 * Build info kinds; each kind except Custom carries a display description.
 */
using System;

namespace de.BrileTia.Core
{
	public enum BuildInfoType
	{
		Custom,

		[LSDescription("Build Date")]
		BuildDate,

		[LSDescription("Version")]
		BuildVersion,

		[LSDescription("Configuration")]
		BuildConfiguration
	}
}
