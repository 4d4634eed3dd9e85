/*
 * Base for every import field source: a serializable object with change notification that computes
 * a target value from one data row and holds the latest preview results. Callers run Prepare with
 * the reader, then GetResult per row. The overload with the ref flag lets a source ask to skip
 * setting; in that case the public overload substitutes the target type's default value.
 * RaiseChangedEvent raises Changed together with a PreviewValue notification. Assigning Results
 * notifies bindings before handing the new set to OnResultsChanged.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;

namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    [Serializable]
    public abstract class FieldSourceBase : NotifyBaseIHaveTypeInfo, IPreviewValue
    {
        protected FieldSourceBase() : base(ErrorHandling.Throw) { }

        public event EventHandler<FieldSourceChangedEventArgs> Changed;

        /// <summary>
        /// UI-only members carry XmlIgnore so they stay out of the serialized mapping.
        /// </summary>
        [XmlIgnore]
        public virtual DataTemplate EditTemplate { get => null; }

        [XmlIgnore]
        public virtual DataTemplate ImportantTypeIconTemplate { get => null; }

        [XmlIgnore]
        public abstract object PreviewValue { get; }

        bool _ResultIsLoading;
        [XmlIgnore]
        public bool ResultIsLoading
        {
            get => _ResultIsLoading;
            internal set
            {
                _ResultIsLoading = value;
                RaisePropertyChanged(nameof(ResultIsLoading));
            }
        }

        RowResults _Results;
        [XmlIgnore]
        public RowResults Results
        {
            get => _Results;
            internal set
            {
                _Results = value;
                RaisePropertyChanged(nameof(Results));
                // Runs after the property notification, so overrides already see the new value
                // stored in the field.
                OnResultsChanged(value);
            }
        }

        public object GetResult(List<string> row, TargetField target)
        {
            bool skipSet = false;
            object ret = GetResult(row, target, ref skipSet);
            // For example, a source that sets skipSet for an int target yields whatever
            // GetDefaultValue gives for int instead of its own return value.
            if (skipSet)
                return target.TargetType.GetDefaultValue();
            return ret;
        }
        public abstract object GetResult(List<string> row, TargetField target, ref bool skipSet);
        public virtual FieldSourceInfosValueSnapshot GetValueSnapshots(List<string> row, TargetField target)
        {
            object ret = GetResult(row, target);
            return new FieldSourceInfosValueSnapshot(this, ret);
        }
        public virtual void OnPreviewFileChange(DataSource.IDataSourceReader file, TargetField target) { }
        public virtual void Prepare(DataSource.IDataSourceReader file, TargetField target) { }
        public abstract ImportError ValidateForPreview(DataSource.IDataSourceReader file, List<string> row, TargetField target);
        protected virtual void OnResultsChanged(RowResults value) { }
        protected virtual void RaiseChangedEvent(FieldSourceReloadKind type = FieldSourceReloadKind.Normal)
        {
            Changed?.Invoke(this, new FieldSourceChangedEventArgs(type));
            RaisePropertyChanged(nameof(PreviewValue));
        }
    }
}
