/*
 * Shows NummernEingabeWindow with the given limits, start value and input mode. It returns the
 * number on confirmation and Double.NaN on cancel. When canBeNull allows a confirmed empty value,
 * the result is null, which callers must treat differently from NaN.
 */
using System;
using System.Windows;
using de.BrileTia.UI.Dialogs;
using MahApps.Metro.Controls;

namespace de.BrileTia.Metro.Dialogs
{
	public static class NummernEingabeDialog
	{
		public static Double? Show(String title, Double? min = null, Double? max = null, Double? value = null, Boolean canBeNull = false, NumericInput inputMode = NumericInput.All,
									WindowStartupLocation startupLocation = WindowStartupLocation.CenterOwner, Boolean saveWindowStates = true)
		{
			var dlg = new NummernEingabeWindow(title, min, max, value, canBeNull, inputMode, startupLocation, saveWindowStates);
			return dlg.ShowDialog() == true ? dlg.Number : Double.NaN;
		}
	}
}
