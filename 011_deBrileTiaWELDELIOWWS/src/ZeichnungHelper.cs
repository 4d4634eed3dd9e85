/*
 * Adds an Open extension for a Zeichnung. It starts a process on the drawing's absolute file path
 * and shows any failure in an error message box with an OK button.
 */
using System;
using System.Diagnostics;
using System.Windows;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS
{
	#region Class: ZeichnungHelper

	internal static class ZeichnungHelper
	{
		#region Methods

		public static void Open(this Zeichnung zeichnung)
		{
			try
			{
				Process.Start(zeichnung.AbsoluteFilePath);
			}
			catch(Exception e)
			{
				e.ShowAsErrorMessageBox(MessageBoxButton.OK);
			}
		}

		#endregion
	}

	#endregion
}
