/*
 * Leaves the target field unset: GetResult always sets skipSet, so the returned default of the
 * target type is only a placeholder, and inside a group the value is dropped. Its preview is a
 * localized no-assignment text, and there is never anything to validate.
 */
using System.Collections.Generic;
using System.Windows;
using de.BrileTia.Core;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;

namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    [System.Serializable]
    [PredefinedFieldSource("csvImportFieldSourceNoAssignmentName", "csvImportFieldSourceNoAssignmentDescription", true)]
    public sealed class FieldSourceNoAssignment : FieldSourceBase
    {
        #region Public Properties
        public override DataTemplate ImportantTypeIconTemplate => (DataTemplate)CSVImportResources.Instance["FieldSourceNoAssignmentIconTemplate"];
        public override object PreviewValue => StringResourceLoader.Instance.FindString("noAssignment");
        #endregion

        #region Public Methods
        public override object GetResult(List<string> row, TargetField target, ref bool skipSet)
        {
            skipSet = true;
            return target.TargetType.GetDefaultValue();
        }

        public override ImportError ValidateForPreview(IDataSourceReader file, List<string> row, TargetField target)
            => null;
        #endregion
    }
}
