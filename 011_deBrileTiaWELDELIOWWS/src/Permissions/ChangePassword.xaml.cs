/*
 * Lets a user set a new password for a user record. The OK button is enabled only while both
 * password boxes hold equal text. Clicking it disables the window, shows a loading indicator and
 * runs an SQL update on a background task. That update writes the hashed password into the row
 * whose ID matches the user. Every UI change from that task goes back through the Dispatcher.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using de.BrileTia.Metro.Dialogs;
using MahApps.Metro.Controls;
using MySqlConnector;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    /// <summary>
    /// Interaction logic for ChangePassword.xaml
    /// </summary>
    [Permission("changePassword")]
    internal partial class ChangePassword : MetroWindow
    {
        private readonly User user;

        /// <summary>
        /// With no argument, the dialog edits the password of the currently logged-in user from
        /// PermissionManager.
        /// </summary>
        public ChangePassword()
            : this(PermissionManager.Current.CurrentUser)
        {
        }

        public ChangePassword(User user)
        {
            InitializeComponent();
            this.user = user;
        }


        private void Cancel_Click(object sender, RoutedEventArgs e) => DialogResult = false;

        private void Ok_click(object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
            loadingControl.Show = true;
            // The password is read on the UI thread before Task.Run, because the password box can
            // only be touched from its own thread.
            var newPw = pw1.Password;

            // For this one user name a notice is shown, but the update below still runs.
            if (user.Benutzername == "SELRITIA")
            {
                MetroMessageBox.Show("Das Ändern des Passwortes hat keine auswirkungen für den SelritiaSuperUser");
            }

            Task.Run(() =>
            {
                try
                {
                    try
                    {
                        // Only the hash is stored, never the plain text, and the Where clause
                        // limits the update to the row with this user's ID.
                        ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(new UpdateBuilder
                        {
                            TableName = TableName.FromMappableObject<User>(),
                            SetList = new KeyValuePair("Kennwort", PermissionManager.GeneratePasswordHash(newPw)),
                            Where = FieldValueComparer.FromMappableObject<User>("ID", Operator.Equal, user.ID, true)
                        });
                    }
                    finally
                    {
                        // The finally block hides the loading indicator whether the update
                        // succeeds or throws.
                        Dispatcher.Invoke(() => loadingControl.Show = false);
                    }
                    // This line is reached only without an exception, and setting DialogResult
                    // closes the dialog.
                    Dispatcher.Invoke(() => DialogResult = true);
                }
                catch (Exception ex)
                {
                    // On failure the window is enabled again so the user can retry.
                    Dispatcher.Invoke(() => IsEnabled = true);
                    Dispatcher.Invoke(() => ex.ShowAsErrorMessageBox());
                }
            });
        }

        private void Pw_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Any equal pair of entries, including two empty boxes, enables OK.
            ok.IsEnabled = pw1.Password == pw2.Password;
        }
    }
}
