using de.BrileTia.Core;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	/// <summary>
	/// Interaction logic for About.xaml
	/// </summary>
	[NoWindowStateSave]
	internal partial class About
	{
		public About()
		{
			InitializeComponent();
			var v = System.Reflection.Assembly.GetExecutingAssembly()
					.GetName().Version;
			// Build counts days since 1 January 2000 and Revision counts seconds since midnight
			// halved, so Build 100, Revision 18000 gives 10 April 2000, 10:00.
			DateTime myBuildDate =
				new DateTime(2000, 1, 1)
				.Add(new TimeSpan(TimeSpan.TicksPerDay * v.Build + // days since 1 January 2000
								  TimeSpan.TicksPerSecond * 2 * v.Revision)); // seconds since midnight, (multiply by 2 to get original)

			versionLabel.Content = v;
			buildDateLabel.Content = myBuildDate.ToShortDateString();

			// A missing or unreadable change log must not stop the window opening; the exception
			// text is shown in its place.
			try
			{
				changesTextBox.Text = File.ReadAllText(App.ChangeLogFileLocation);
			}
			catch (Exception e)
			{
				changesTextBox.Text = e.ToDetailedString();
			}

		}
	}
}
