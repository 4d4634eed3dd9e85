using de.BrileTia.Core.UI;
using Microsoft.Win32;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;

namespace de.BrileTia.Metro.Dialogs.ImportExport.DataSource
{
    /// <summary>
    /// A CSV file: cells split by <see cref="Separator"/>, quoted cells may hold separators, quotes
    /// ("") and line breaks.
    /// </summary>
    [ResolvedTypeInfo("csvFile", "csvImportDataSourceCSVFileDescription")]
    public class CSVDataSource : DataSourceBase
    {
        private string _FileName;
        private bool _FirstLineIsHeader = true;
        private RelayICommand<ICSVImportDialogInternalAccess> _SelectFileCommand;
        /// <summary>
        /// Semicolon until a file is picked through the dialog, which then sets the dialog's
        /// default.
        /// </summary>
        private char _Separator = ';';

        public override IEnumerable<ICSVValidationResult> Errors
        {
            get
            {
                // Yields at most one error: no file chosen, or the chosen file does not exist.
                if (string.IsNullOrEmpty(FileName))
                    yield return new ErrorFromResourceString(ErrorType.Error, "csvImportNoFileSelected");
                else if (!File.Exists(FileName))
                    yield return new ErrorFromResourceString(ErrorType.Error, "csvImportFileXNotFound", FileName);
            }
        }

        public string FileName
        {
            get => _FileName;
            set
            {
                _FileName = value;
                RaisePropertyChanged(nameof(FileName));
                // Each setting also reports a settings change, as all of them change how the file
                // is read.
                RaiseSettingsChanged();
            }
        }

        public bool FirstLineIsHeader
        {
            get => _FirstLineIsHeader;
            set
            {
                _FirstLineIsHeader = value;
                RaisePropertyChanged(nameof(FirstLineIsHeader));
                RaiseSettingsChanged();
            }
        }

        /// <summary>
        /// Asks for the file; the parameter is the import dialog, whose filter and default separator
        /// are used.
        /// </summary>
        public ICommand SelectFileCommand
        {
            get
            {
                if (_SelectFileCommand == null)
                {
                    _SelectFileCommand = new RelayICommand<ICSVImportDialogInternalAccess>(dialog =>
                    {
                        // Without a dialog parameter a plain CSV filter is used; the current file
                        // is preselected.
                        OpenFileDialog ofd = new OpenFileDialog { Filter = dialog?.OpenFileDialogFilter ?? "CSV|*.csv", FileName = FileName };
                        // Cancelling leaves both the file and the separator as they were.
                        if (ofd.ShowDialog() != true)
                            return;
                        // A newly picked file always resets the separator to the dialog's default,
                        // overriding one set by hand.
                        if (dialog != null)
                            Separator = dialog.DefaultSeparator;
                        FileName = ofd.FileName;
                    });
                }
                return _SelectFileCommand;
            }
        }

        public char Separator
        {
            get => _Separator;
            set
            {
                _Separator = value;
                RaisePropertyChanged(nameof(Separator));
                RaiseSettingsChanged();
            }
        }

        /// <summary>
        /// Reads the whole file at once; a missing or empty FileName throws, so Errors should be
        /// checked first.
        /// </summary>
        public override IDataSourceReader GetDataSourceReader() => new CSVDataSourceReader(this, File.ReadAllBytes(FileName));
    }
}
