using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.Metro.Dialogs;
using System;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Services {
    [Permission("changeOfferStatusOnUnfinished")]
    partial class ChangeOfferStatusOnUnfinished : MahApps.Metro.Controls.MetroWindow {
        /// <summary>
        /// Same as the invoice window, but marks every offer due on or before the chosen date as
        /// expired.
        /// </summary>
        public ChangeOfferStatusOnUnfinished() {
            this.InitializeComponent();
            // Defaults the cutoff to one month ago.
            this.datepicker.SelectedDate = DateTime.Now.AddMonths(-1);
        }
        private void Close_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void Execute_Click(object sender, RoutedEventArgs e) {
            // Read on the UI thread, before the work moves to a worker thread. SelectedDate is
            // nullable; an empty picker makes .Value throw here.
            DateTime dt = this.datepicker.SelectedDate.Value;
            ProgressDialog.Show(delegate (ProgressDialog dlg, System.Windows.Threading.Dispatcher d) {
                dlg.Title = UI.AppEx.CurrentAppEx.FindString("pleaseWait");
                ChangeStatusOfOldRecords.SetOffersRejected(dt);
            }, true);
        }
    }
}
