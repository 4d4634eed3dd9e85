/*
 * Reads a field value by matching a header name instead of a position. InternalPrepare builds a
 * lookup from trimmed, upper-cased header names to their first column index. InternalGetResult,
 * InternalValidateForPreview and PreviewValue all resolve the cached UpperFieldName through that
 * lookup, so Prepare must run before any rows are read. Files whose field names are generated have
 * no usable header: the lookup stays null, validation reports an error, and no header list is
 * offered for selection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Xml.Serialization;
using de.BrileTia.Core;
using de.BrileTia.Core.Data;
using static de.BrileTia.Core.Data.Excel;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;

namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    [System.Serializable]
   [PredefinedFieldSource("csvImportFieldSourceByColumnNameName", "csvImportFieldSourceByColumnNameDescription", true)]
    public class FieldSourceByColumnName : FieldSourceTransformableBase
    {
        #region Private Fields
        private string _FieldName;
        private ReadOnlyCollection<string> _Items;
        private string _UpperFieldName;
        /// <summary>
        /// Built in InternalPrepare; it is null until then and whenever the file has generated
        /// field names.
        /// </summary>
        private ReadOnlyDictionary<string, int> headerIndexLookup;
        #endregion

        #region Public Properties
        /// <summary>
        /// A sorted copy of the file's header names for choosing FieldName, and null when the names
        /// are generated.
        /// </summary>
        [XmlIgnore]
        public ReadOnlyCollection<string> AllHeaderFields
        {
            get
            {
                return _Items;
            }
            private set
            {
                _Items = value;
                RaisePropertyChanged(nameof(AllHeaderFields));
                RaisePropertyChanged(nameof(FieldName));
            }
        }
        [XmlAttribute]
        public string FieldName
        {
            get
            {
                return _FieldName ?? string.Empty;
            }
            set
            {
                _FieldName = value;
                RaisePropertyChanged(nameof(FieldName));
                // Clearing the cache makes the next read of UpperFieldName normalise the new name.
                UpperFieldName = null;
                RaiseChangedEvent(FieldSourceReloadKind.Normal);
            }
        }
        public override DataTemplate ImportantTypeIconTemplate => (DataTemplate)CSVImportResources.Instance["FieldSourceByColumnNameIconTemplate"];
        public override DataTemplate InternalEditTemplate => (DataTemplate)CSVImportResources.Instance["FieldSourceByColumnNameEditTemplate"];

        public override object PreviewValue
        {
            get
            {
                // Returns null before the lookup exists or when the name has no matching column;
                // otherwise it shows the name together with its column label.
                if ((FieldName == null) || (headerIndexLookup == null))
                    return null;
                if (!headerIndexLookup.TryGetValue(UpperFieldName, out int index))
                    return null;
                return $"{FieldName} => {ExcelColumnFromArrayIndex(index)}";
            }
        }
        [XmlIgnore]
        public string UpperFieldName
        {
            get
            {
                // FieldName is trimmed and upper-cased here in the same way as the lookup keys.
                if (_UpperFieldName == null)
                    _UpperFieldName = FieldName?.Trim().ToUpper();
                return _UpperFieldName;
            }
            private set
            {
                _UpperFieldName = value;
                RaisePropertyChanged(nameof(UpperFieldName));
            }
        }
        #endregion

        #region Public Methods
        public override void OnPreviewFileChange(IDataSourceReader file, TargetField target)
        {
            base.OnPreviewFileChange(file, target);
            if (file == null)
                return;
            if (!file.Flags.HasFlag(DataSourceReaderFlags.FieldNamesAreGenerated))
            {
                // The names are copied into a new list before sorting; the lookup built in
                // InternalPrepare still takes its indexes from the file's own order.
                List<string> listCopy = new List<string>(file.FieldNames);
                listCopy.Sort();
                AllHeaderFields = listCopy.AsReadOnly();
            }
            else
                AllHeaderFields = null;
        }
        #endregion

        #region Internal Methods
        protected override object InternalGetResult(List<string> row, TargetField target, ref bool skipSet)
        {
            // Depends on headerIndexLookup from InternalPrepare. A name with no matching column
            // sets skipSet and returns the target type's default, so callers such as
            // FieldSourceGroup drop the value instead of failing.
            if (headerIndexLookup.TryGetValue(UpperFieldName, out int index))
                return row[index];
            skipSet = true;
            return target.TargetType.GetDefaultValue();
        }
        protected override void InternalPrepare(IDataSourceReader file, TargetField target)
        {
            base.InternalPrepare(file, target);
            // The old lookup is discarded first, so a file with generated names leaves it null
            // rather than stale.
            headerIndexLookup = null;
            if (file.Flags.HasFlag(DataSourceReaderFlags.FieldNamesAreGenerated))
                return;

            ReadOnlyCollection<string> fieldNames = file.FieldNames;
            Dictionary<string, int> copy = new Dictionary<string, int>();
            // Example: the headers " id", "Name", "", "ID" give ID mapped to 0 and NAME mapped to
            // 1. The blank header is skipped, and the later duplicate ID keeps the first index.
            for (int i = 0; i < fieldNames.Count; i++)
            {
                string name = fieldNames[i];
                if (string.IsNullOrWhiteSpace(name))
                    continue;
                name = name.Trim().ToUpper();
                if (!copy.ContainsKey(name))
                    copy.Add(name, i);
            }
            headerIndexLookup = new ReadOnlyDictionary<string, int>(copy);
        }
        protected override ImportError InternalValidateForPreview(IDataSourceReader file, List<string> row, TargetField target)
        {
            if (file.Flags.HasFlag(DataSourceReaderFlags.FieldNamesAreGenerated))
                return new ImportError(ErrorType.Error, StringResourceLoader.Instance.FindString("csvImportNoHeader"));
            // A missing column is only a warning, because InternalGetResult then skips the value
            // instead of failing.
            if (!headerIndexLookup.TryGetValue(UpperFieldName, out int index))
                return new ImportError(ErrorType.Warning,
                                       StringResourceLoader.Instance.FindString("csvImportColumnWithHeaderValueXNotFound",
                                                                                FieldName));
            return null;
        }
        #endregion
    }
}
