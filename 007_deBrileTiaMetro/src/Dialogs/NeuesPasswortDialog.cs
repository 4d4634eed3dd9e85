/*
 * Opens NeuesPasswortWindow modally. It returns the password from the first box when ShowDialog
 * yields true, and null on cancel or close.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using de.BrileTia.UI.Dialogs;

namespace de.BrileTia.Metro.Dialogs
{
	public static class NeuesPasswortDialog
	{
		public static String Show(String title, WindowStartupLocation startupLocation = WindowStartupLocation.CenterOwner, Boolean saveWindowStates = true, IList<KeyAction> actions = null)
		{
			var dlg = new NeuesPasswortWindow(title, startupLocation, saveWindowStates, actions);
			return dlg.ShowDialog() == true ? dlg.Password : null;
		}
	}
}
