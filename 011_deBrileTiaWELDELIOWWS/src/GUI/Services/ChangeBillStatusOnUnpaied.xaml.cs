using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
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
            ProgressDialog.Show(delegate (ProgressDialog dlg, System.Windows.Threading.Dispatcher d) {
                dlg.Title = UI.AppEx.CurrentAppEx.FindString("pleaseWait");
                // SelectedDate is nullable; if the user clears the picker, .Value throws inside
                // the progress dialog.
                DateTime dt = this.datepicker.SelectedDate.Value;
                // The status filter is "at most Bezahlt", so every status ordered at or below it
                // is set to Bezahlt, and rows already Bezahlt are rewritten unchanged.
                UpdateBuilder update = new UpdateBuilder() {
                    SetList = KeyValuePair.FromMappableObject<Rechnung>("Status", RechnungStatus.Bezahlt, true),
                    TableName = TableName.FromMappableObject<Rechnung>(),
                    Where = new AndWhere() {
                        FieldValueComparer.FromMappableObject<Rechnung>("Status", Operator.SmallerThanOrEqual, RechnungStatus.Bezahlt, true),
                        FieldValueComparer.FromMappableObject<Rechnung>("FaelligAm", Operator.SmallerThanOrEqual, dt, true)
                    }
                };
                ConnectionHandler.SqlExecuteNonQuery(update);
            }, true);
        }
    }
}
