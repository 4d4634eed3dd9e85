/*
 * Builds a Windows shortcut file that starts the running program and passes it a user name and an
 * encrypted password as arguments. Every edit in either field re-checks whether saving is allowed.
 * On saving, the user picks a target path, with the desktop as the starting folder, and the link
 * is written there. Any exception while writing is shown in a message box rather than propagated.
 */
using Microsoft.Win32;
using de.BrileTia.Core.Windows;
using de.BrileTia.WELDELIO.WWS.Permissions;
using static de.BrileTia.UI.AppEx;
using MahApps.Metro.Controls;
using System;
using System.Diagnostics;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Services
{
	/// <summary>
	/// Interaktionslogik für AutoLoginLinkErstellen.xaml
	/// </summary>
	[Permission("autoLoginLink")]
	internal partial class AutoLoginLinkErstellen : MetroWindow
	{
		public AutoLoginLinkErstellen()
		{
			InitializeComponent();
		}

		private void Password_PasswordChanged(object sender, RoutedEventArgs e)
		{
			this.UpdateSaveIsEnabled();
		}

		private void Save_Click(object sender, RoutedEventArgs e)
		{
			var sFD = new SaveFileDialog
			{
				Filter = CurrentAppEx.FindString("shellLinkFileFilter"),
				InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
			};
			if (sFD.ShowDialog() == true)
			{
				try
				{
					new ShellLink
					{
						// The link always targets the executable file of the current process.
						Path = Process.GetCurrentProcess().MainModule.FileName,
						Arguments = "user=" + username.Text + " passwd=" +  PermissionManager.EncryptSafeStorePassword(password.Password),
					}.Save(sFD.FileName);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}

		private void UpdateSaveIsEnabled()
		{
			// Save stays disabled until both fields hold non-whitespace text, so input of only
			// spaces counts as empty.
			this.save.IsEnabled = !string.IsNullOrWhiteSpace(this.username.Text) && !string.IsNullOrWhiteSpace(this.password.Password);
		}

		private void Username_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			UpdateSaveIsEnabled();
		}
	}
}
