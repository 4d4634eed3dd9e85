/*
 * Reads a field value by its position in the row. When a preview file is loaded, its field names
 * are turned into Item entries for selection. The chosen position is stored in SelectedFieldIndex,
 * which is serialized as an attribute and raises a normal reload on each change. Preview
 * validation flags a position beyond the end of the row, because InternalGetResult indexes the row
 * directly.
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
   [PredefinedFieldSource("csvImportFieldSourceByColumnIndexName", "csvImportFieldSourceByColumnIndexDescription", true)]
    public partial class FieldSourceByColumnIndex : FieldSourceTransformableBase
    {
        #region Private Fields
        private ReadOnlyCollection<Item> _Items;
        private int _SelectedFieldIndex;
        #endregion

        #region Public Properties
        public override DataTemplate ImportantTypeIconTemplate => (DataTemplate)CSVImportResources.Instance["FieldSourceByColumnIndexIconTemplate"];
        public override DataTemplate InternalEditTemplate => (DataTemplate)CSVImportResources.Instance["FieldSourceByColumnIndexEditTemplate"];
        [XmlIgnore]
        public ReadOnlyCollection<Item> Items
        {
            get
            {
                return _Items;
            }
            private set
            {
                _Items = value;
                RaisePropertyChanged(nameof(Items));
                // Items and the selection are announced together so that bindings re-read the
                // selected position against the new list.
                RaisePropertyChanged(nameof(SelectedFieldIndex));
            }
        }

        public override object PreviewValue => ExcelColumnFromArrayIndex(SelectedFieldIndex);
        [XmlAttribute]
        public int SelectedFieldIndex
        {
            get
            {
                // A negative stored value is clamped to 0 and written back, so reads never return
                // less than 0.
                if (_SelectedFieldIndex < 0)
                    _SelectedFieldIndex = 0;
                return _SelectedFieldIndex;
            }
            set
            {
                _SelectedFieldIndex = value;
                RaisePropertyChanged(nameof(SelectedFieldIndex));
                RaiseChangedEvent(FieldSourceReloadKind.Normal);
            }
        }
        #endregion

        #region Public Methods
        public override void OnPreviewFileChange(IDataSourceReader file, TargetField target)
        {
            base.OnPreviewFileChange(file, target);

            // A null file leaves the previous Items list in place.
            if (file == null)
                return;

            List<Item> items = new List<Item>();
            foreach (KeyValuePair<int, string> item in file.FieldNames.ToCountEnumerable())
                items.Add(new Item(item));
            Items = items.AsReadOnly();
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// The List indexer throws if the position is not inside the row;
        /// InternalValidateForPreview reports that case during preview.
        /// </summary>
        protected override object InternalGetResult(List<string> row, TargetField target, ref bool skipSet)
            => row[SelectedFieldIndex];
        protected override ImportError InternalValidateForPreview(IDataSourceReader file, List<string> row, TargetField target)
        {
            // Example: with a row of 5 fields, position 4 passes, while position 7 yields an error
            // naming the labels for position 7 and for position 4, the last one present.
            if (SelectedFieldIndex < row.Count)
                return null;
            return new ImportError(ErrorType.Error,
                                   StringResourceLoader.Instance.FindString("csvImportFieldXOutOfRangeMaxY",
                                                                            ExcelColumnFromArrayIndex(SelectedFieldIndex),
                                                                            ExcelColumnFromArrayIndex(row.Count - 1)));
        }
        #endregion
    }
}
