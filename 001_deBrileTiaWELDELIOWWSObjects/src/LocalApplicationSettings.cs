using System;
using de.BrileTia.Core.UI;
using System.IO;
using de.BrileTia.Core;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
	/// <summary>
	/// Local settings are stored as XML; each section starts as a new empty object, so it is not
	/// null on a fresh instance.
	/// </summary>
	[Serializable]
	public class LocalApplicationSettings : NotifyBase
	{
		#region Fields

		/// <summary>
		/// current static settings
		/// </summary>
		public static LocalApplicationSettings Current { get; set; }

		#endregion Fields

		#region Properties

		/// <summary>
		/// Database info
		/// </summary>
		public SettingsDataBaseInfo DataBase { get; set; } = new SettingsDataBaseInfo();

		/// <summary>
		/// Debugging
		/// </summary>
		public SettingsDebug Debug { get; set; } = new SettingsDebug();

		/// <summary>
		/// letzte Version, zu der die Liste der Änderungen angezeigt wurde
		/// </summary>
		public string LastChangeLogPresentedAtVersion { get; set; }

		/// <summary>
		/// ITem handeling
		/// </summary>
		public SettingsItemHandelingInfo ItemHandeling { get; set; } = new SettingsItemHandelingInfo();

		/// <summary>
		/// Notification
		/// </summary>
		public SettingsNotificationInfo Notification { get; set; } = new SettingsNotificationInfo();

		/// <summary>
		/// Pfade
		/// </summary>
		public SettingPaths Paths { get; set; } = new SettingPaths();

		/// <summary>
		/// Softwareusage
		/// </summary>
		public SettingsSoftwareUsageInfo SoftwareUsage { get; set; } = new SettingsSoftwareUsageInfo();

		#endregion Properties

		#region Methods

		/// <summary>
		/// Speichert die local settings in eine Datei
		/// </summary>
		/// <param name="filePath"></param>
		public void Save(string filePath)
		{
			// Serializes this whole object to an XML string and writes it out, replacing any
			// existing file.
			string result = this.XmlSerializeString();

			File.WriteAllText(filePath, result);
		}

		#endregion Methods
	}


}
