using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.Metro.Dialogs;
using System;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Services {
    [Permission("changeBillStatusOnUnpaied")]
    partial class ChangeBillStatusOnUnpaied : MahApps.Metro.Controls.MetroWindow {
        /// <summary>
        /// Lets the user pick a due date and mark every invoice at or before it as paid, in one
        /// update.
        /// </summary>
        public ChangeBillStatusOnUnpaied() {
            this.InitializeComponent();
            // Defaults the cutoff to one month back, so only invoices due at least a month ago are
            // hit unless the user changes it.
            this.datepicker.SelectedDate = DateTime.Now.AddMonths(-1);
        }
        private void Close_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void Execute_Click(object sender, RoutedEventArgs e) {
            // Read on the UI thread, before the work moves to a worker thread. SelectedDate is
            // nullable; if the user clears the picker, .Value throws.
            DateTime dt = this.datepicker.SelectedDate.Value;
            ProgressDialog.Show(delegate (ProgressDialog dlg, System.Windows.Threading.Dispatcher d) {
                dlg.Title = UI.AppEx.CurrentAppEx.FindString("pleaseWait");
                ChangeStatusOfOldRecords.SetBillsPaid(dt);
            }, true);
        }
    }
}
