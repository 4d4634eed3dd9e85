/*
 * Edits the local application settings through a view model bound as data context. A 100 ms timer
 * enables OK only while the database settings grid reports valid input, and it is stopped when the
 * window closes. OK saves, applies and, if needed, reconnects inside a progress dialog, and closes
 * with a true result only when all of those steps finished.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Threading;

using MahApps.Metro.Controls;

using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using static de.BrileTia.UI.AppEx;

namespace de.BrileTia.WELDELIO.WWS.GUI {

    [NoWindowStateSave]
    internal partial class EditSettingsDialog : MetroWindow {

        private readonly DispatcherTimer timer;
        private readonly EditSettingsViewModel vModel;

        public EditSettingsDialog() {
            InitializeComponent();

            vModel = new EditSettingsViewModel(LocalApplicationSettings.Current);
            DataContext = vModel;
            // Polling keeps OK in step with validation; a DispatcherTimer ticks on the UI thread,
            // so Timer_Tick can touch controls directly.
            timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
        }

        private void MetroWindow_Closing(object sender, CancelEventArgs e) {
            timer?.Stop();
        }

        private void Ok_Click(object sender, RoutedEventArgs e) {
            // Set to true only at the end of the action below, so if any step throws, DialogResult
            // is not set and the window stays open.
            var closeWindow = false;

            ProgressDialog.Show((dlg, d) => {
                // The config directory may not exist yet on the first save, so it is created
                // before writing.
                var dirname = Path.GetDirectoryName(App.ConfigFilePath);

                if(!Directory.Exists(dirname))
                    Directory.CreateDirectory(dirname);

                vModel.Settings.Save(App.ConfigFilePath);

                // Dies erst hier setzen, damit OpenConnection() am Ende dei neuen DB-Settings verwendet.
                LocalApplicationSettings.Current = vModel.Settings;

                // Wenn sich die Datenbankeinstellungen geändert haben, muss eine Verbindung erstellt werden.
                if(vModel.DBSettingsDidChange) {
                    try {
                        App.OpenConnection();
                    }
                    catch(Exception ex) {
                        // Wraps the connection failure in a localized message that carries the
                        // original error text.
                        throw new Exception(CurrentAppEx.FindString("dbConnectionCouldNotBeCheckedMessage", new object[] { ex.Message }));
                    }
                }

                App.SetDebugSettings();
                closeWindow = true;
            }, owner: null);

            if(closeWindow)
                DialogResult = true;
        }

        private void Timer_Tick(object sender, EventArgs e) {
            ok.IsEnabled = dbSettingsTabGrid.IsValid();
        }
    }
}
