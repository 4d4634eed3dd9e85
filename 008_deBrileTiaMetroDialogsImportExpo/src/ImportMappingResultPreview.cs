/*
 * Holds per-row import results for one field assignment and exposes them to a WPF preview grid one
 * cell at a time. RowResults collects RowResult entries in order and sets its HasError, HasWarning
 * and HasValue flags as entries are added. The converter turns a bound row number into a
 * ResultPreviewCellProxy. The proxy looks up that row's result from the assignment's current
 * Results only when first read. When the assignment reports new results, the proxy drops its
 * cached copy so the cell re-reads on the next binding pass.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Collection;
using de.BrileTia.Core.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    internal class ResultPreviewCellProxy : NotifyBase
    {
        public ResultPreviewCellProxy(int rowNumber, FieldAssignment fieldAssignment)
        {
            RowNumber = rowNumber;
            FieldAssignment = fieldAssignment;
            // Subscribes through the assignment's ResultsChanged manager so that a replaced result
            // set invalidates this cell.
            FieldAssignment.ResultsChangedWeakEventManager.AddHandler(fieldAssignment, ResultsChanged);
        }
        RowResult _CellResult;
        public RowResult CellResult
        {
            get
            {
                // Looks the row up only while nothing is cached, and stays null while the
                // assignment has no Results. A null lookup result is not cached, so the lookup is
                // retried on every read until a result is found.
                if (_CellResult == null && FieldAssignment.Results != null)
                {
                    _CellResult = FieldAssignment.Results.TryGetForRow(RowNumber);
                }
                return _CellResult;
            }
            private set
            {
                _CellResult = value;
                RaisePropertyChanged();
            }
        }

        public FieldAssignment FieldAssignment { get; }
        public int RowNumber { get; }

        private void ResultsChanged(object sender, LSGenericEventArgs<RowResults> e)
        {
            // Clears the cache and raises PropertyChanged, so bound views call the getter again
            // and fetch the row from the new result set.
            CellResult = null;
        }
    }
    internal class RowNumberToResultPreviewCellProxyConverter : IValueConverter
    {
        public RowNumberToResultPreviewCellProxyConverter(FieldAssignment fieldAssignment)
        {
            FieldAssignment = fieldAssignment;
        }
        public FieldAssignment FieldAssignment { get; }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Creates a fresh proxy on each conversion; the bound value must be a boxed int, and
            // anything else fails the cast.
            return new ResultPreviewCellProxy((int)value, FieldAssignment);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class RowResult
    {
        internal RowResult(int? rowIndex, List<string> row, ImportError error, object val, bool valueWasSet)
        {
            RowIndex = rowIndex;
            // A null row is rejected, so RowAsCountEnumerable below is always built from a real
            // list.
            Row = row ?? throw new ArgumentNullException();
            RowAsCountEnumerable = Row?.ToCountEnumerable();
            Error = error;
            Value = val;
            ValueWasSet = valueWasSet;
        }

        public ImportError Error { get; }
        /// <summary>
        /// Null when the row carried no error.
        /// </summary>
        public ErrorType? ErrorType { get => Error?.Type; }
        public List<string> Row { get; }
        public CountEnumerable<string> RowAsCountEnumerable { get; }
        public int? RowIndex { get; }
        public object Value { get; }
        public bool ValueWasSet { get; }
    }
    public class RowResults : IReadOnlyCollection<RowResult>
    {
        readonly List<RowResult> internalList;

        internal RowResults()
        {
            internalList = new List<RowResult>();
        }
        public int Count { get => internalList.Count; }

        public bool HasError { get; private set; }
        public bool HasValue { get; private set; }
        public bool HasWarning { get; private set; }
        /// <summary>
        /// Returns the sole entry when exactly one result exists and null otherwise, including for
        /// an empty set; the entry is returned whatever its Error is.
        /// </summary>
        public RowResult SingleError
        {
            get
            {
                if (internalList.Count == 1)
                    return internalList[0];
                return null;
            }
        }

        public IEnumerator<RowResult> GetEnumerator()
        {
            return internalList.GetEnumerator();
        }


        /// <summary>
        /// Passes rowNumber to the list's TryGet rather than matching RowIndex, and returns
        /// whatever that leaves in ret.
        /// </summary>
        public RowResult TryGetForRow(int rowNumber)
        {
            internalList.TryGet(rowNumber, out RowResult ret);
            return ret;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void Add(int? rowIndex, List<string> row, ImportError error, object value, bool valueWasSet)
        {
            Add(new RowResult(rowIndex, row, error, value, valueWasSet));
        }
        /// <summary>
        /// Flags only ever switch on. For example, adding a Warning entry and then an Information
        /// entry leaves HasWarning true and HasError false. Information sets nothing, and
        /// ValueWasSet sets HasValue.
        /// </summary>
        internal void Add(RowResult item)
        {
            if (item.Error != null)
            {
                switch (item.Error.Type)
                {
                    case ErrorType.Information:
                        break;
                    case ErrorType.Warning:
                        this.HasWarning = true;
                        break;
                    case ErrorType.Error:
                    // Error and any unlisted ErrorType value both fall into HasError.
                    default:
                        this.HasError = true;
                        break;
                }
            }
            if (item.ValueWasSet)
                this.HasValue = true;
            internalList.Add(item);
        }
    }
}
