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
        /// <remarks>
        /// The status filter is "at most Bezahlt", so every status ordered at or below it is set
        /// to Bezahlt, and rows already Bezahlt are rewritten unchanged.
        /// </remarks>
        public static void SetBillsPaid(DateTime dueOnOrBefore) => SetStatusOfDue<Rechnung>(RechnungStatus.Bezahlt, dueOnOrBefore);

        /// <summary>
        /// Marks every offer due on or before the day as rejected.
        /// </summary>
        /// <remarks>
        /// "At most AngebotAbgelehnt" includes offers already AngebotAbgelehnt, so those are
        /// rewritten with the same value.
        /// </remarks>
        public static void SetOffersRejected(DateTime dueOnOrBefore) => SetStatusOfDue<Angebot>(AngebotStatus.AngebotAbgelehnt, dueOnOrBefore);

        /// <summary>
        /// Sets the status on every row of T whose status is at most that status and that is due
        /// on or before the day.
        /// </summary>
        private static void SetStatusOfDue<T>(object status, DateTime dueOnOrBefore) {
            ConnectionHandler.SqlExecuteNonQuery(new UpdateBuilder() {
                SetList = KeyValuePair.FromMappableObject<T>("Status", status, true),
                TableName = TableName.FromMappableObject<T>(),
                Where = new AndWhere() {
                    FieldValueComparer.FromMappableObject<T>("Status", Operator.SmallerThanOrEqual, status, true),
                    FieldValueComparer.FromMappableObject<T>("FaelligAm", Operator.SmallerThanOrEqual, EndOfDay(dueOnOrBefore), true)
                }
            });
        }

        private static DateTime EndOfDay(DateTime day) => day.Date.AddDays(1).AddSeconds(-1);
    }
}
