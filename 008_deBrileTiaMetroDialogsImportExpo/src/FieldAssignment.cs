using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
using de.BrileTia.Metro.Dialogs.ImportExport.Sources;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    /// <summary>
    /// The source chosen for one target field, with the results it gives for each row of the
    /// current file; the results are worked out in the background whenever source or file change.
    /// </summary>
    public class FieldAssignment : NotifyBase
    {
        private IDataSourceReader _File;
        private bool _IncludeInMapSave = true;
        private bool _IsLoading;
        private RowResults _Results;
        private RelayICommand<FieldSourceInfo> _SelectSourceCommand;
        private RelayICommand _ShowResultDetailsCommand;
        private FieldSourceBase _Source;
        /// <summary>
        /// Counts the loads; a load that is no longer the latest drops its results.
        /// </summary>
        private int loadVersion;

        public FieldAssignment(int index, TargetField target)
        {
            Index = index;
            Target = target;
            Source = target.DefaultSource?.GetNewInstance();
        }

        public event LSValueEventHandler<FieldAssignment, bool> LoadingChanged;
        public event EventHandler<LSGenericEventArgs<RowResults>> ResultsChanged;

        public IDataSourceReader File
        {
            get => _File;
            set
            {
                _File = value;
                RaisePropertyChanged(nameof(File));
                Source.OnPreviewFileChange(value, Target);
                Reload();
            }
        }

        /// <summary>
        /// False for targets that a loaded map file did not name; they are then left out of the next
        /// map save.
        /// </summary>
        public bool IncludeInMapSave
        {
            get => _IncludeInMapSave;
            set
            {
                _IncludeInMapSave = value;
                RaisePropertyChanged(nameof(IncludeInMapSave));
            }
        }

        public int Index { get; }

        public bool IsLoading
        {
            get => _IsLoading;
            private set
            {
                if (_IsLoading == value)
                    return;
                _IsLoading = value;
                Source.ResultIsLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
                LoadingChanged?.Invoke(this, new LSGenericEventArgs<bool>(value));
            }
        }

        public RowResults Results
        {
            get => _Results;
            private set
            {
                _Results = value;
                Source.Results = value;
                RaisePropertyChanged(nameof(Results));
                ResultsChanged?.Invoke(this, new LSGenericEventArgs<RowResults>(value));
            }
        }

        /// <summary>
        /// Sets a new source of the given kind; without a parameter the kind is asked for.
        /// </summary>
        public ICommand SelectSourceCommand
        {
            get
            {
                if (_SelectSourceCommand == null)
                {
                    _SelectSourceCommand = new RelayICommand<FieldSourceInfo>(info =>
                    {
                        info = info ?? FieldSourceSelectionDialog.Select();
                        if (info != null)
                            Source = info.GetNewInstance();
                    });
                }
                return _SelectSourceCommand;
            }
        }

        public ICommand ShowResultDetailsCommand
        {
            get
            {
                if (_ShowResultDetailsCommand == null)
                {
                    _ShowResultDetailsCommand = new RelayICommand(p => Results != null, p =>
                        new ExternalEditDialog(Target.Name, (DataTemplate)CSVImportResources.Instance["FieldAssignmentResultDetailsTemplate"], this).ShowDialog());
                }
                return _ShowResultDetailsCommand;
            }
        }

        /// <summary>
        /// Never null: no source means <see cref="FieldSourceNoAssignment"/>.
        /// </summary>
        public FieldSourceBase Source
        {
            get => _Source;
            set
            {
                if (_Source != null)
                    _Source.Changed -= Source_Changed;
                _Source = value ?? new FieldSourceNoAssignment();
                _Source.Changed += Source_Changed;
                RaisePropertyChanged(nameof(Source));
                _Source.OnPreviewFileChange(File, Target);
                Reload();
            }
        }

        public TargetField Target { get; }

        /// <summary>
        /// Readies the source for an import of the file.
        /// </summary>
        public void Prepare(IDataSourceReader file) => Source.Prepare(file, Target);

        /// <summary>
        /// Works out the source for every row of the file on a worker thread.
        /// </summary>
        private void Reload()
        {
            int version = Interlocked.Increment(ref loadVersion);
            IDataSourceReader file = File;
            FieldSourceBase source = Source;
            if (file == null)
            {
                Results = null;
                IsLoading = false;
                return;
            }
            IsLoading = true;
            Task.Run(() =>
            {
                RowResults results = new RowResults();
                ImportError prepareError = null;
                try
                {
                    source.Prepare(file, Target);
                }
                catch (Exception ex)
                {
                    prepareError = new ImportError(ErrorType.Error, ex.GetMostInnerException().Message);
                }
                int rowIndex = 0;
                foreach (List<string> row in file)
                {
                    if (version != loadVersion)
                        return;
                    ImportError error = prepareError;
                    object value = null;
                    bool skip = true;
                    try
                    {
                        error = error ?? source.ValidateForPreview(file, row, Target);
                        if (error == null || error.Type != ErrorType.Error)
                        {
                            skip = false;
                            value = source.GetResult(row, Target, ref skip);
                        }
                    }
                    catch (Exception ex)
                    {
                        error = new ImportError(ErrorType.Error, ex.GetMostInnerException().Message);
                        skip = true;
                    }
                    results.Add(rowIndex++, row, error, value, !skip);
                }
                if (version != loadVersion)
                    return;
                Results = results;
                IsLoading = false;
            });
        }

        private void Source_Changed(object sender, FieldSourceChangedEventArgs e) => Reload();

        /// <summary>
        /// Weak subscription to <see cref="ResultsChanged"/>, for listeners that live shorter than the
        /// assignment (preview cells).
        /// </summary>
        public static class ResultsChangedWeakEventManager
        {
            public static void AddHandler(FieldAssignment source, EventHandler<LSGenericEventArgs<RowResults>> handler)
                => WeakEventManager<FieldAssignment, LSGenericEventArgs<RowResults>>.AddHandler(source, nameof(ResultsChanged), handler);
        }
    }
}
