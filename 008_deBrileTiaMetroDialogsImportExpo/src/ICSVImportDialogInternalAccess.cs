using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
using de.BrileTia.Metro.Dialogs.ImportExport.Sources;
using de.BrileTia.UI.Dialogs;
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    /// <summary>
    /// What the import window needs of its <see cref="CSVImportDialog"/>, whose hooks are protected.
    /// </summary>
    public interface ICSVImportDialogInternalAccess
    {
        bool AutoAssignOnFileChange { get; }
        /// <summary>
        /// Becomes the source's separator whenever a file is picked through SelectFileCommand.
        /// </summary>
        char DefaultSeparator { get; }
        /// <summary>
        /// Filter of the open-file dialog; without a dialog the source falls back to CSV files.
        /// </summary>
        string OpenFileDialogFilter { get; }
        bool ParallelImport { get; }

        object ConvertCellValue(object value, TargetField target);
        TargetField[] GetFieldList();
        bool HandleRowException(Exception ex, List<string> line, TargetField currentTarget, Dictionary<string, object> allValues, TargetField[] targetFields);
        void ImportRow(Dictionary<string, object> values, TargetField[] targetFields);
        void PostImport(IDataSourceReader file, Dispatcher dispatcher, ProgressDialog progress, bool success, TargetField[] targetFields);
        void PrepareImport(IDataSourceReader file, Dispatcher dispatcher, ProgressDialog progress, TargetField[] targetFields);
        void Validate(IDataSourceReader csvFile, Dictionary<TargetField, FieldSourceBase> assignedSources, List<ICSVValidationResult> errors);
    }
}
