/*
 * Login dialog that checks a user name and password against the PermissionManager passed to the
 * constructor and ends with DialogResult true on success. The login runs on a background task, and
 * UI updates are sent back through the Dispatcher. SaveWindowStates stores a SavedLoginData object
 * as the window's additional data. When that data loads, the form is prefilled and may log in
 * automatically. Before saving, the data is replaced with the current entries if the login
 * succeeded, or restored to what was loaded if it did not.
 */
using de.BrileTia.Core;
using de.BrileTia.Metro.Controls;
using de.BrileTia.UI.SaveWindowState;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    partial class LoginWindow
    {
        private readonly bool enableAutoLogin;
        private readonly PermissionManager manager;
        private readonly SaveWindowStates windowStatesHandler;
        /// <summary>
        /// Data loaded from the saved window state; it stays null if nothing was saved, and is
        /// written back unchanged when the dialog does not succeed.
        /// </summary>
        private WindowSettings.SavedLoginData oldSavedLoginData;

        public LoginWindow(PermissionManager manager, bool enableAutoLogin)
        {
            InitializeComponent();
            windowStatesHandler = SaveWindowStates.GetSaveWindowStates(this, true);
            // Both handlers must be attached here so that loading can prefill the form and saving
            // can choose which login data to keep.
            windowStatesHandler.PreviewSaveEvent += WindowStatesHandler_PreviewSaveEvent;
            windowStatesHandler.AdditionalDataLoadedEvent += WindowStatesHandler_AdditionalDataLoadedEvent;
            loginWrong.Visibility = Visibility.Hidden;
            this.manager = manager;
            this.enableAutoLogin = enableAutoLogin;
        }

        private void Login_Click(object sender, RoutedEventArgs e)
        {
            loginWrong.Visibility = Visibility.Hidden;
            // The spinner stays visible after a successful login, because setting DialogResult
            // closes the window.
            loadingControl.Show = true;
            // The control values are read on the UI thread before Task.Run, because the background
            // task must not touch WPF controls.
            var user = username.Text;
            var pw = password.Password;
            Task.Run(() =>
            {
                bool loggedIn;
                try
                {
                    loggedIn = manager.Login(user, pw);
                }
                catch (System.Exception)
                {
                    loggedIn = false;
                }
                if (loggedIn)
                    this.Dispatcher.Invoke(() => this.DialogResult = true);
                else
                    this.Dispatcher.Invoke(() =>
                    {
                        loginWrong.Visibility = Visibility.Visible;
                        loadingControl.Show = false;
                    });
            });
        }

        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    // Return only logs in when the button is enabled, meaning a user name has been
                    // entered.
                    if (loginButton.IsEnabled)
                        Login_Click(this, null);
                    break;

                case Key.Escape:
                    this.DialogResult = false;
                    break;
            }
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ControlzEx.KeyboardNavigationEx.Focus(username);
        }

        private void Username_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // A blank or whitespace-only user name disables the login button, and this also blocks
            // Return.
            loginButton.IsEnabled = !string.IsNullOrWhiteSpace(username.Text);
        }

        private void WindowStatesHandler_AdditionalDataLoadedEvent(SaveWindowStates source, LSGenericEventArgs<object> e)
        {
            // The password is only restored when SavePassword was set. Auto login needs the saved
            // AutoLogin flag and the constructor's enableAutoLogin; with either one false, the
            // form is just prefilled.
            if (e.Value is WindowSettings.SavedLoginData saved)
            {
                this.oldSavedLoginData = saved;
                username.Text = saved.UserName;
                if (saved.SavePassword)
                {
                    savepasswordCheckBox.IsChecked = true;
                    password.Password = saved.Password;
                    if (saved.AutoLogin)
                    {
                        autoLoginCheckBox.IsChecked = true;
                        if (enableAutoLogin)
                            Login_Click(source, new RoutedEventArgs());
                    }
                }
            }
        }

        private void WindowStatesHandler_PreviewSaveEvent(SaveWindowStates source, LSGenericEventArgs<StateObject> e)
        {
            // The saved password is cleared if the checkbox is off, but AutoLogin is stored either
            // way.
            if (this.DialogResult == true)
            {
                var loginData = new WindowSettings.SavedLoginData
                {
                    UserName = username.Text,
                    AutoLogin = autoLoginCheckBox.IsChecked == true
                };
                if (savepasswordCheckBox.IsChecked == true)
                {
                    loginData.SavePassword = true;
                    loginData.Password = password.Password;
                }
                windowStatesHandler.States.Additional = loginData;
            }
            else
            {
                // A cancelled or failed login keeps the previously saved data instead of clearing
                // it.
                windowStatesHandler.States.Additional = oldSavedLoginData;
            }
        }
    }
}
