using System;
using System.Security.Cryptography.X509Certificates;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    [Serializable]
    public class DateTimeRange : DateRange
    {
        public DateTimeRange()
        {
        }

        /// <summary>
        /// Both setters raise SelectionChanged before the handler is attached, so the passed
        /// handler is not called by the constructor.
        /// </summary>
        public DateTimeRange(DateTime? startDate = null, DateTime? endDate = null, EventHandler<DateTimeRange> eventHandler = null)
        {
            StartDate = startDate;
            EndDate = endDate;

            if (eventHandler != null)
                this.SelectionChanged += eventHandler;
        }

        /// <summary>
        /// Subscribers are not serialized, so a deserialized range starts with no handlers.
        /// </summary>
        [field: NonSerialized]
        internal event EventHandler<DateTimeRange> SelectionChanged;

        #region Overridden properties

        public override DateTime? EndDate
        {
            get => base.EndDate;
            set
            {
                base.EndDate = value;
                RaiseSelectionChanged();
            }
        }

        public override DateTime? StartDate
        {
            get => base.StartDate;
            set
            {
                base.StartDate = value;
                RaiseSelectionChanged();
            }
        }

        #endregion

        /// <summary>
        /// Both bounds are inclusive, and a null bound leaves that side open. With both bounds null
        /// the AndWhere has no conditions. Example: 1 Mar to 31 Mar gives field &gt;= 1 Mar AND
        /// field &lt; 1 Apr, so every time of 31 Mar is included.
        /// </summary>
        internal virtual IWhereBuilder GetWhereFromMappableObject<T>(string nameOfProperty) where T : MappableObject
        {
            var where = new AndWhere();

            if (StartDate != null)
                where.Add(FieldValueComparer.FromMappableObject<T>(nameOfProperty, Operator.GreaterThanOrEqual, StartDate, true));

            if (EndDate != null)
                where.Add(FieldValueComparer.FromMappableObject<T>(nameOfProperty, Operator.LessThan, EndDate.Value.Date.AddDays(1), true));

            return where;
        }

        protected void RaiseSelectionChanged()
        {
            // The range itself is both sender and argument.
            SelectionChanged?.Invoke(this, this);
        }
    }
}
