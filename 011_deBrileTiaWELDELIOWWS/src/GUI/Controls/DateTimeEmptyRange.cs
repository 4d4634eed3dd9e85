/*
 * Extends a date range filter so that, while IncludeEmpty is true, its where clause also matches
 * rows whose column is null. Both the constructor and the setter set IncludeEmpty, and each change
 * raises the base selection-changed notification. GetWhereFromMappableObject wraps the base
 * condition in an OR together with an is-null check.
 */
using System;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    [Serializable]
    public class DateTimeEmptyRange : DateTimeRange
    {
        public DateTimeEmptyRange()
        {
        }
        public DateTimeEmptyRange(DateTime? startDate = null, DateTime? endDate = null, bool includeEmpty = true, EventHandler<DateTimeRange> eventHandler = null) : base(startDate, endDate, eventHandler)
        {
            IncludeEmpty = includeEmpty;
        }

        private bool _IncludeEmpty;
        public bool IncludeEmpty
        {
            get { return _IncludeEmpty; }
            set
            {
                _IncludeEmpty = value;
                RaiseSelectionChanged();
            }
        }

        internal override IWhereBuilder GetWhereFromMappableObject<T>(string nameOfProperty)
        {
            var originBuilder = base.GetWhereFromMappableObject<T>(nameOfProperty);
            // A null builder, or one without values, is returned unchanged, so no is-null
            // alternative is added to it.
            if (originBuilder != null && originBuilder.HasValues && IncludeEmpty)
            {
                var orWhere = new OrWhere() { originBuilder, IsNull.FromMappableObject<T>(nameOfProperty, false, true) };
                originBuilder = orWhere;
            }
            return originBuilder;
        }
    }
}
