using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using de.BrileTia.UI.Dialogs;

namespace de.BrileTia.Metro.Dialogs
{
	/// <summary>
	/// Interaktionslogik für PasswortEingabeWindow.xaml
	/// </summary>
	internal partial class PasswortEingabeWindow
	{
		/// <summary>
		/// False keeps the window open until the user confirms a non-empty password with OK.
		/// </summary>
		private readonly Boolean canExitWithoutPassword;

		/// <summary>
		/// Without canExitWithoutPassword the window cannot be left but with a password.
		/// </summary>
		public PasswortEingabeWindow(String title, String password, Boolean canExitWithoutPassword, WindowStartupLocation startupLocation, Boolean saveWindowStates, IList<KeyAction> actions)
			: base(new DialogSettings(title, false, saveWindowStates, startupLocation, actions))
		{
			this.InitializeComponent();
			this.canExitWithoutPassword = canExitWithoutPassword;
			this.cancelButton.Visibility = canExitWithoutPassword ? Visibility.Visible : Visibility.Collapsed;
			this.pwBox.Password = password ?? String.Empty;
			this.Loaded += (s, e) => this.pwBox.Focus();
			// Runs once here so that a preset password enables OK right away.
			this.Validate();
		}

		public String Password => this.pwBox.Password;

		private void DialogWindowBase_Closing(Object sender, CancelEventArgs e)
		{
			// Any close that is not OK (close button, Alt+F4) is refused unless cancelling is
			// allowed.
			e.Cancel = this.DialogResult != true && !this.canExitWithoutPassword;
		}

		private void OkButton_Click(Object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		private void PwBox_PasswordChanged(Object sender, RoutedEventArgs e)
		{
			this.Validate();
		}

		private void Validate()
		{
			// OK stays disabled while the box is empty, so a confirmed password is never empty.
			this.okButton.IsEnabled = !String.IsNullOrEmpty(this.pwBox.Password);
		}
	}
}
