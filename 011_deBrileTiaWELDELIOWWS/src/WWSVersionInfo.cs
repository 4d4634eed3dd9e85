/*
 * Derives the build time from the assembly version. The build number counts days and the revision
 * counts two-second steps after a base date. ToString shows the version with that date.
 */
using System;
using System.Reflection;

namespace de.BrileTia.WELDELIO.WWS
{
	#region Class: WWSVersionInfo

	public sealed class WWSVersionInfo
	{
		#region Construction

		internal WWSVersionInfo()
		{
			// Example: Build 3 and Revision 1800 add three days plus 3600 seconds, one hour, to
			// the base date.
			Version = typeof(App).Assembly.GetName().Version;
			// Build number (days from 2000-01-01 to compile date)
			// Revision (seconds from midnight/2)
			BuildDate = new DateTime(2000, 1, 1).Add(new TimeSpan(TimeSpan.TicksPerDay * Version.Build + TimeSpan.TicksPerSecond * 2 * Version.Revision));
		}

		#endregion

		#region Properties

		public DateTime BuildDate { get; }

		public Version Version { get; }

		#endregion

		#region Methods

		/// <summary>
		/// The d format prints the short date of the current culture.
		/// </summary>
		public override string ToString() => $"{Version} ({BuildDate:d})";

		#endregion
	}

	#endregion
}
