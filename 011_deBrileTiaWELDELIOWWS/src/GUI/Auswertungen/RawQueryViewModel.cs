/*
 * Runs a free-text SQL query against MySQL on a background task and exposes the result as column
 * names plus rows of raw values. It also offers commands to cancel the query, export the result to
 * CSV, and load or save the query text. ExecuteCommand sets IsLoading, replaces the shared
 * CancellationTokenSource, and fills ColumnNames and Items when the reader finishes; CancelCommand
 * cancels that source and clears IsLoading itself. IsLoading drives CanEdit and the CanExecute
 * checks, so loading, saving and exporting are blocked while a query or export runs. Each command
 * is built on first access and then reused.
 */
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using de.BrileTia.Core;
using de.BrileTia.Core.IO;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using MySqlConnector;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen {
    internal class RawQueryViewModel : NotifyBase {
        private RelayICommand _CancelCommand;
        private string[] _ColumnNames;
        private RelayICommand _ExecuteCommand;
        private RelayICommand _ExportCommand;
        private bool _IsLoading;
        private ObservableCollection<object[]> _Items;
        private RelayICommand _LoadQueryFileCommand;
        private string _Query;
        private RelayICommand _SaveQueryFileCommand;
        /// <summary>
        /// Shared between runs: each execute cancels the previous source before replacing it, and
        /// CancelCommand cancels whichever run is current.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Raised from the ColumnNames setter after PropertyChanged and carries the new array. That
        /// array is null when a query returns a result set with columns but no rows.
        /// </summary>
        public event LSValueEventHandler<RawQueryViewModel, string[]> ColumnNamesChanged;

        public ICommand CancelCommand {
            get {
                if (_CancelCommand == null) 
                    _CancelCommand = new RelayICommand(p => IsLoading, p => { cancellationTokenSource?.Cancel(); IsLoading = false; });
                return _CancelCommand;
            }
        }

        public bool CanEdit {
            get { return !IsLoading; }
        }

        public string[] ColumnNames {
            get { return _ColumnNames; }
            set {
                _ColumnNames = value;
                RaisePropertyChanged(nameof(ColumnNames));
                ColumnNamesChanged?.Invoke(this, value);
            }
        }

        public ICommand ExecuteCommand {
            get {
                if (_ExecuteCommand == null) {
                    _ExecuteCommand = new RelayICommand(
                        p => !IsLoading,
                        p => {
                            IsLoading = true;
                            // Cancels any earlier run before creating the new token; that earlier
                            // task then stops reading rows and skips its own IsLoading reset.
                            cancellationTokenSource?.Cancel();
                            cancellationTokenSource = new CancellationTokenSource();
                            // Captured locally so the task checks its own token even after a later
                            // run replaces cancellationTokenSource.
                            var ct = cancellationTokenSource.Token;
                            Task.Run(
                                () => {
                                    try {
                                        // Rows are collected into a fresh collection and published
                                        // only after the reader callback returns, so Items is
                                        // replaced in one assignment rather than filled row by
                                        // row.
                                        var items = new ObservableCollection<object[]>();
                                        string[] columnNames = null;
                                        ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction,
                                                MySqlConnectionStringBuilder>
                                            .SqlExecuteReader(
                                                Query,
                                                reader => {
                                                    // Cancellation is checked once per row. A cancelled
                                                    // run stops reading but still publishes the columns
                                                    // and rows read so far.
                                                    while (reader.Read() && !ct.IsCancellationRequested) {
                                                        // Names are taken only when the first row arrives,
                                                        // so a query with columns but no rows leaves
                                                        // columnNames null.
                                                        if (columnNames == null) {
                                                            columnNames = new string[reader.FieldCount];
                                                            for (var i = 0; i < reader.FieldCount; i++)
                                                                columnNames[i] = reader.GetName(i);
                                                        }
                                                        var row = new object[reader.FieldCount];
                                                        for (var i = 0; i < reader.FieldCount; i++)
                                                            row[i] = reader.GetValue(i);
                                                        items.Add(row);
                                                    }
                                                    // A statement without a result set, such as an
                                                    // UPDATE, has no fields. It is shown as one column
                                                    // holding the affected-row count; for example, an
                                                    // UPDATE touching 3 rows yields the single row [3].
                                                    // A negative count adds nothing.
                                                    if (columnNames == null && reader.FieldCount == 0 && reader.RecordsAffected >= 0) {
                                                        columnNames = new[] {"RecordsAffected"};
                                                        items.Add(new object[] {reader.RecordsAffected});
                                                    }
                                                }
                                            );
                                        ColumnNames = columnNames;
                                        Items = items;
                                    }
                                    catch (Exception ex) {
                                        // The task runs off the UI thread, so the error box is
                                        // shown through the application dispatcher.
                                        Application.Current.Dispatcher.Invoke(() => MetroMessageBox.ShowError(ex));
                                    }
                                    finally {
                                        // After a cancel the cancel command has reset IsLoading
                                        // already, and a run started since may be loading.
                                        if (!ct.IsCancellationRequested)
                                            IsLoading = false;
                                    }
                                }
                            );
                        }
                    );
                }
                return _ExecuteCommand;
            }
        }

        public ICommand ExportCommand {
            get {
                if (_ExportCommand == null) {
                    _ExportCommand = new RelayICommand(
                        p => !IsLoading &&
                             !ColumnNames.IsEmpty() &&
                             !Items.IsEmpty(),
                        async p => {
                            var fd = new SaveFileDialog {
                                Filter = AppEx.AppFindString("csvFileFilter")
                            };
                            if (fd.ShowDialog() != true)
                                return;
                            IsLoading = true;
                            try {
                                // FileMode.Create overwrites an existing file, and
                                // UTF8Encoding(true) writes a byte order mark at the start.
                                using (var writer = new StreamWriter(File.Open(fd.FileName, FileMode.Create), new UTF8Encoding(true))) {
                                    // The header line comes first, then one line per row in Items
                                    // order.
                                    CSVUtility.WriteCSVLine(writer, ColumnNames);
                                    foreach (var line in Items) {
                                        // Null entries stay null and other values use their
                                        // ToString, so database NULLs (DBNull) become empty
                                        // strings, and numbers and dates follow the current
                                        // culture.
                                        CSVUtility.WriteCSVLine(writer, line.Select(i => i?.ToString()));
                                    }
                                }
                            }
                            catch (Exception ex) {
                                // This handler runs on the thread that invoked the command, so
                                // ShowError is called without the dispatcher.
                                MetroMessageBox.ShowError(ex);
                            }
                            // Reached after success and after a handled error, so IsLoading is
                            // reset in both cases; a cancelled dialog returns before IsLoading is
                            // ever set.
                            IsLoading = false;
                        }
                    );
                }
                return _ExportCommand;
            }
        }

        public bool IsLoading {
            get { return _IsLoading; }
            set {
                _IsLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
                // CanEdit is derived from IsLoading, so its binding is notified here as well.
                RaisePropertyChanged(nameof(CanEdit));
            }
        }

        public ObservableCollection<object[]> Items {
            get { return _Items; }
            set {
                _Items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        public ICommand LoadFileCommand {
            get {
                if (_LoadQueryFileCommand == null) {
                    _LoadQueryFileCommand = new RelayICommand(
                        p => CanEdit,
                        async p => {
                            var fd = new OpenFileDialog {
                                Filter = AppEx.AppFindString("sqlQueryFileDialogFilter")
                            };
                            if (fd.ShowDialog() != true)
                                return;
                            try {
                                // The final true lets a byte order mark override the UTF-8
                                // default, so UTF-16 files with a mark load as well.
                                using (var reader = new StreamReader(File.Open(fd.FileName, FileMode.Open), Encoding.UTF8, true)) {
                                    // The whole file becomes the query text, replacing the current
                                    // one and notifying bindings through the Query setter.
                                    Query = await reader.ReadToEndAsync();
                                }
                            }
                            catch (Exception ex) {
                                MetroMessageBox.ShowError(ex);
                            }
                        }
                    );
                }
                return _LoadQueryFileCommand;
            }
        }

        public string Query {
            get { return _Query; }
            set {
                _Query = value;
                RaisePropertyChanged(nameof(Query));
            }
        }

        public ICommand SaveQueryFileCommand {
            get {
                if (_SaveQueryFileCommand == null) {
                    _SaveQueryFileCommand = new RelayICommand(
                        p => CanEdit && !string.IsNullOrWhiteSpace(Query),
                        async p => {
                            var fd = new SaveFileDialog {
                                Filter = AppEx.AppFindString("sqlQueryFileDialogFilter")
                            };
                            if (fd.ShowDialog() != true)
                                return;
                            try {
                                // FileMode.Create overwrites an existing file, and the text is
                                // written exactly as it is, with no line ending added.
                                using (var writer = new StreamWriter(File.Open(fd.FileName, FileMode.Create), Encoding.UTF8)) {
                                    await writer.WriteAsync(Query);
                                }
                            }
                            catch (Exception ex) {
                                MetroMessageBox.ShowError(ex);
                            }
                        }
                    );
                }
                return _SaveQueryFileCommand;
            }
        }
    }
}
