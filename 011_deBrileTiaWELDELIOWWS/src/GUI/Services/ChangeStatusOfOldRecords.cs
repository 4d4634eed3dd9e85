using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using System;

namespace de.BrileTia.WELDELIO.WWS.GUI.Services {
    /// <summary>
    /// The updates of ChangeBillStatusOnUnpaied and ChangeOfferStatusOnUnfinished, free of WPF.
    /// A row due at any time of the given day counts as due on that day.
    /// </summary>
    public static class ChangeStatusOfOldRecords {
        /// <summary>
        /// Marks every invoice due on or before the day as paid.
        /// </summary>
        public static void SetBillsPaid(DateTime dueOnOrBefore) {
            // The status filter is "at most Bezahlt", so every status ordered at or below it
            // is set to Bezahlt, and rows already Bezahlt are rewritten unchanged.
            UpdateBuilder update = new UpdateBuilder() {
                SetList = KeyValuePair.FromMappableObject<Rechnung>("Status", RechnungStatus.Bezahlt, true),
                TableName = TableName.FromMappableObject<Rechnung>(),
                Where = new AndWhere() {
                    FieldValueComparer.FromMappableObject<Rechnung>("Status", Operator.SmallerThanOrEqual, RechnungStatus.Bezahlt, true),
                    FieldValueComparer.FromMappableObject<Rechnung>("FaelligAm", Operator.SmallerThanOrEqual, EndOfDay(dueOnOrBefore), true)
                }
            };
            ConnectionHandler.SqlExecuteNonQuery(update);
        }

        /// <summary>
        /// Marks every offer due on or before the day as rejected.
        /// </summary>
        public static void SetOffersRejected(DateTime dueOnOrBefore) {
            // "At most AngebotAbgelehnt" includes offers already AngebotAbgelehnt, so those are rewritten
            // with the same value.
            UpdateBuilder update = new UpdateBuilder() {
                SetList = KeyValuePair.FromMappableObject<Angebot>("Status", AngebotStatus.AngebotAbgelehnt, true),
                TableName = TableName.FromMappableObject<Angebot>(),
                Where = new AndWhere() {
                    FieldValueComparer.FromMappableObject<Angebot>("Status", Operator.SmallerThanOrEqual, AngebotStatus.AngebotAbgelehnt, true),
                    FieldValueComparer.FromMappableObject<Angebot>("FaelligAm", Operator.SmallerThanOrEqual, EndOfDay(dueOnOrBefore), true)
                }
            };
            ConnectionHandler.SqlExecuteNonQuery(update);
        }

        private static DateTime EndOfDay(DateTime day) => day.Date.AddDays(1).AddSeconds(-1);
    }
}
