/*
 * Returns the same configured string for every row, whatever the row holds or the target type is;
 * no conversion happens here. The value is serialized as an attribute and shown as its own
 * preview, and each change raises a normal reload.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;

namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    [PredefinedFieldSource("csvImportFieldSourceStaticValueName", "csvImportFieldSourceStaticValueDescription", true)]
    public sealed class FieldSourceStaticValue : FieldSourceBase
    {
        #region Private Fields
        private string _Value;
        #endregion

        #region Public Properties
        public override DataTemplate EditTemplate => (DataTemplate)CSVImportResources.Instance["FieldSourceStaticValueEditTemplate"];
        public override DataTemplate ImportantTypeIconTemplate => (DataTemplate)CSVImportResources.Instance["FieldSourceStaticValueIconTemplate"];
        public override object PreviewValue => Value;
        [XmlAttribute]
        public string Value
        {
            get
            {
                // A null stored value reads as an empty string, so GetResult never returns null.
                return _Value ?? string.Empty;
            }
            set
            {
                _Value = value;
                RaisePropertyChanged(nameof(Value));
                RaiseChangedEvent(FieldSourceReloadKind.Normal);
            }
        }
        #endregion

        #region Public Methods
        public override object GetResult(List<string> row, TargetField target, ref bool skipSet)
            => Value;
        /// <summary>
        /// A fixed value cannot fail against a row, so there is never an error.
        /// </summary>
        public override ImportError ValidateForPreview(IDataSourceReader file, List<string> row, TargetField target)
            => null;
        #endregion
    }
}
