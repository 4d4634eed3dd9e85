using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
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
            ProgressDialog.Show(delegate (ProgressDialog dlg, System.Windows.Threading.Dispatcher d) {
                dlg.Title = UI.AppEx.CurrentAppEx.FindString("pleaseWait");
                // SelectedDate is nullable; an empty picker makes .Value throw here.
                DateTime dt = this.datepicker.SelectedDate.Value;
                // "At most AngebotAbgelehnt" includes offers already AngebotAbgelehnt, so those are rewritten
                // with the same value.
                UpdateBuilder update = new UpdateBuilder() {
                    SetList = KeyValuePair.FromMappableObject<Angebot>("Status", AngebotStatus.AngebotAbgelehnt, true),
                    TableName = TableName.FromMappableObject<Angebot>(),
                    Where = new AndWhere() {
                        FieldValueComparer.FromMappableObject<Angebot>("Status", Operator.SmallerThanOrEqual, AngebotStatus.AngebotAbgelehnt, true),
                        FieldValueComparer.FromMappableObject<Angebot>("FaelligAm", Operator.SmallerThanOrEqual, dt, true)
                    }
                };
                ConnectionHandler.SqlExecuteNonQuery(update);
            }, true);
        }
    }
}
