/*
 * Shows PasswortEingabeWindow and returns the entered password when ShowDialog yields true, and
 * null otherwise. IsLSPassword opens that dialog without a preset password and tests the answer
 * with LSPassword.IsLSPassword. It returns null when the dialog is cancelled, so callers can tell
 * a cancel apart from a password that fails the check.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using de.BrileTia.Core.Security;
using de.BrileTia.UI.Dialogs;

namespace de.BrileTia.Metro.Dialogs
{
	public static class PasswortEingabeDialog
	{
		public static Boolean? IsLSPassword(String title, Boolean canExitWithoutPassword = false,
												WindowStartupLocation startupLocation = WindowStartupLocation.CenterOwner, Boolean saveWindowStates = true, IList<KeyAction> actions = null)
		{
			var password = Show(title, null, canExitWithoutPassword, startupLocation, saveWindowStates, actions);
			// A confirmed empty string is not null, so it still goes through the check instead of
			// counting as a cancel.
			return password == null ? (Boolean?)null : LSPassword.IsLSPassword(password);
		}

		public static String Show(String title, String password = null, Boolean canExitWithoutPassword = false,
										WindowStartupLocation startupLocation = WindowStartupLocation.CenterOwner, Boolean saveWindowStates = true, IList<KeyAction> actions = null)
		{
			var dlg = new PasswortEingabeWindow(title, password, canExitWithoutPassword, startupLocation, saveWindowStates, actions);
			return dlg.ShowDialog() == true ? dlg.Password : null;
		}
	}
}
