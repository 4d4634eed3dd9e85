/*
 * Extension helpers that track how much of a BestellungPosition has been received.
 * CheckReceivedAllPositions runs one scalar SQL query over every position of the same Bestellung.
 * SetRecievedAmount stores the received amount on one position and saves it.
 * UpdateStatusOnAngebotAuftragPosition pushes that progress onto the linked
 * AngebotAuftragPosition's Produktionsstatus and can report the change in a message box.
 */
using System.Windows;

using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS
{
    static class BestellungPositionHelper
    {
        /// <summary>
        /// Totals are summed across all positions sharing the BestellungID, so surplus on one line
        /// offsets a shortfall on another. For example, ordered 10 and 5 with 12 and 3 received
        /// gives 15 - 15 = 0, which returns true.
        /// </summary>
        public static bool CheckReceivedAllPositions(this BestellungPosition position)
        {
            var result = new SelectBuilder()
            {
                Fields = new MultiFunction()
                {
                    Left = Sum.FromNestedMappableObject<BestellungPosition, Calculation>(nameof(Calculation.Menge)),
                    Operator = MathSymbol.Subtract,
                    Right = Sum.FromMappableObject<BestellungPosition>(nameof(BestellungPosition.MengeErhalten))
                },
                From = TableName.FromMappableObject<BestellungPosition>(),
                Where = FieldValueComparer.FromMappableObject<BestellungPosition>(nameof(BestellungPosition.BestellungID), Operator.Equal, position.BestellungID)
            }.SqlExecuteScalar<int>();

            // Zero or a negative difference, meaning more was received than ordered in total,
            // counts as complete.
            return result <= 0;
        }

        public static void SetRecievedAmount(this BestellungPosition position, int amount)
        {
            position.MengeErhalten = amount;

            // The delivery date is set once the received amount reaches the ordered amount, over-
            // delivery included, and an existing date is kept.
            if (position.MengeErhalten >= position.Kalkulation.Menge)
                if (!position.Lieferdatum.HasValue)
                    position.Lieferdatum = System.DateTime.Now;

            // Persists the position, including any delivery date just set above.
            position
                .ToUpdateBuilder(false)
                .SqlExecuteNonQuery();
        }

        public static void UpdateStatusOnAngebotAuftragPosition(BestellungPosition position, bool showMessage, ProgressDialog progress, System.Windows.Threading.Dispatcher dispatcher = null)
        {
            // Positions without a linked offer/order position have no status to update.
            if (!position.AngebotAuftragPositionID.HasValue)
                return;

            // Anything short of the full ordered quantity leaves the status at Bestellt; over-
            // delivery counts as received, as in CheckReceivedAllPositions.
            var status = AuftragPositonStatus.Bestellt;

            if(position.MengeErhalten >= position.Kalkulation.Menge)
                status = AuftragPositonStatus.AufVerarbeitungWarten;

            // The LessThan condition only ever raises the status. A row already at or past the
            // status is left unchanged and affects zero rows.
            var updateBuilder = new UpdateBuilder()
            {
                TableName = TableName.FromMappableObject<AngebotAuftragPosition>(),
                SetList = KeyValuePair.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.Produktionsstatus), status),
                Where = new AndWhere()
                {
                    FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.ID), Operator.Equal, position.AngebotAuftragPositionID),
                    FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.Produktionsstatus), Operator.LessThan, status)
                }
            };

            // The message appears only when a row actually changed and the caller asked for it,
            // owned by the progress dialog.
            if((updateBuilder.SqlExecuteNonQuery() > 0) && showMessage)
            {
                var text = AppEx.CurrentAppEx.FindString("assignmentPositionUpdatedTo", status.GetDescription());
                var caption = AppEx.CurrentAppEx.FindString("order");

                MetroMessageBox.Show(text, caption, MessageBoxButton.OK, owner: progress);
            }
        }
    }
}
