/*
 * Supplies the default value of the target field's type for every row and never sets skipSet, so
 * the value is always passed on to be written. Its preview is built only when OnPreviewFileChange
 * runs and stays null before that.
 */
using System.Collections.Generic;
using System.Windows;
using de.BrileTia.Core;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;

namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    [System.Serializable]
   [PredefinedFieldSource("csvImportFieldSourceDefaultValueName", "csvImportFieldSourceDefaultValueDescription", true)]
    public sealed class FieldSourceDefaultValue : FieldSourceBase
    {
        #region Private Fields
        private object _PreviewValue;
        #endregion

        #region Public Properties
        public override DataTemplate ImportantTypeIconTemplate => (DataTemplate)CSVImportResources.Instance["FieldSourceDefaultValueIconTemplate"];
        public override object PreviewValue => _PreviewValue;
        #endregion

        #region Public Methods
        public override object GetResult(List<string> row, TargetField target, ref bool skipSet)
            => target.TargetType.GetDefaultValue();
        public override void OnPreviewFileChange(IDataSourceReader file, TargetField target)
        {
            base.OnPreviewFileChange(file, target);
            // Float, double and decimal targets show zero formatted with one decimal place in the
            // current culture, such as "0.0". Types whose default is null show "(null)".
            if ((target.TargetType == typeof(float)) || (target.TargetType == typeof(double)) || (target.TargetType == typeof(decimal)))
                _PreviewValue = (0.0f).ToString("F1");
            else
                _PreviewValue = (target.TargetType.GetDefaultValue()) ?? "(null)";
            RaisePropertyChanged(nameof(PreviewValue));
        }
        /// <summary>
        /// Returning a type default cannot fail for a row, so there is never an error to report.
        /// </summary>
        public override ImportError ValidateForPreview(IDataSourceReader file, List<string> row, TargetField target)
            => null;
        #endregion
    }
}
