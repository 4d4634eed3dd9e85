/*
 * Takes a password typed twice and enables OK only when the first box is non-empty and both boxes
 * match. A mismatch label is shown otherwise. The constructor runs Validate, so the window opens
 * with OK disabled. Return confirms only while OK is enabled.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using de.BrileTia.UI.Dialogs;

namespace de.BrileTia.Metro.Dialogs
{
	/// <summary>
	/// Interaktionslogik für NeuesPasswortWindow.xaml
	/// </summary>
	internal partial class NeuesPasswortWindow
	{
		public NeuesPasswortWindow(String title, WindowStartupLocation startupLocation, Boolean saveWindowStates, IList<KeyAction> actions)
			: base(new DialogSettings(title, false, saveWindowStates, startupLocation, actions))
		{
			InitializeComponent();
			Validate();
		}

		public String Password
		{
			get
			{
				return this.pwBoxA.Password;
			}
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void DialogWindowBase_KeyUp(Object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return && this.okButton.IsEnabled)
				DialogResult = true;
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		private void pwBox_GotKeyboardFocus(Object sender, KeyboardFocusChangedEventArgs e)
		{
			((PasswordBox)sender).SelectAll();
		}

		private void pwBoxA_PasswordChanged(Object sender, RoutedEventArgs e)
		{
			// Any edit to the first box empties the confirmation box, so a changed password has to
			// be typed again.
			this.pwBoxB.Clear();
			Validate();
		}

		private void pwBoxB_PasswordChanged(Object sender, RoutedEventArgs e)
		{
			Validate();
		}

		private void Validate()
		{
			Boolean valid = pwBoxA.Password == pwBoxB.Password;
			// Example: with A set to "abc" and B empty, valid is false, so OK is disabled and the
			// label is shown. With both empty, the label is hidden but OK stays disabled.
			okButton.IsEnabled = !String.IsNullOrEmpty(this.pwBoxA.Password) & valid;
			this.pwDoesNotMatchLabel.Visibility = valid ? Visibility.Collapsed : Visibility.Visible;
		}
	}
}
