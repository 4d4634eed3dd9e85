/*
 * Drives the print preview. It counts the paginator's pages asynchronously and, once a ticket, a
 * format, a loaded window and a valid count are all present, builds one PreviewPage per page.
 * Choosing a print queue reads its capabilities and builds a print ticket from the stored
 * settings. Changing the format, orientation or zoom resizes the paginator's pages and the item
 * size, and clears the page list so that the next read rebuilds it. GetPrintSettings and
 * SetPrintSettings move this state to and from PersistentPrintPreviewSettings, and PrintCommand
 * prints through a progress dialog.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Printing;
using de.BrileTia.Printing.Dialogs;
using de.BrileTia.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Printing;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace de.BrileTia.Metro.Dialogs.Printing
{
    internal class PrintPreviewViewModel : NotifyBase
    {
        #region Fields

        private ReadOnlyCollection<PageOrientation> _AvailableOrientations;

        private PrintCapabilities _Capabilities;

        private bool _CloseAfterPrint;

        private int? _CurrentPageNumber;

        private bool _HasFailed;

        private bool _IsLoading;

        /// <summary>
        /// One of the conditions for building Pages; the preview is not built before the window
        /// reports that it has loaded.
        /// </summary>
        private bool _MainWindowIsLoaded;

        private Size _PageItemSize;

        /// <summary>
        /// Built lazily by the Pages getter and set to null wherever the layout or page count
        /// changes.
        /// </summary>
        private ObservableCollection<PreviewPage> _Pages;

        private RelayICommand _PrintCommand;

        private ObservableCollection<PrintQueue> _Printers;

        private PrintTicket _PrintTicket;

        private PageMediaSize _SelectedFormat;

        private PageOrientation _SelectedOrientation;

        private string _SelectedPrinterName;

        private PrintQueue _SelectedPrintQueue;

        /// <summary>
        /// Scale applied to the page size for display; 1 shows pages at the format's size.
        /// </summary>
        private double _Zoom = 1;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The handlers are attached before counting starts so the completion is not missed.
        /// IsLoading stays true until Paginator_ComputePageCountCompleted runs.
        /// </summary>
        public PrintPreviewViewModel(DocumentPaginator paginator, string dialogTitle)
        {
            this.Paginator = paginator;
            this.DialogSettings = new PersistentPrintPreviewSettings();
            this.DefaultProgressDialogSettings = new ProgressRelayCommandDefaults()
            {
                IsIndeterminate = true,
                Title = dialogTitle
            };
            this.Paginator.PagesChanged += Paginator_PagesChanged;
            this.Paginator.ComputePageCountCompleted += Paginator_ComputePageCountCompleted;
            this.ComputePageCountAsync();
        }

        #endregion Constructors

        #region Events

        public event LSEventHandler<PrintPreviewViewModel, AsyncCompletedEventArgs> PaginatorComputePageCountCompleted;

        public event EventHandler PrePrintEvent;

        public event LSEventHandler<PrintPreviewViewModel> PrintFinished;

        #endregion Events

        #region Properties

        public ReadOnlyCollection<PageOrientation> AvailableOrientations
        {
            get
            {
                return this._AvailableOrientations;
            }
            set
            {
                this._AvailableOrientations = value;
                this.RaisePropertyChanged(nameof(this.AvailableOrientations));
            }
        }

        public PrintCapabilities Capabilities
        {
            get
            {
                return this._Capabilities;
            }
            // Only Portrait and Landscape are offered, in that order. When the device reports
            // neither, Portrait alone is listed, so SetPrintTicket can read
            // AvailableOrientations[0].
            set
            {
                this._Capabilities = value;
                if (value != null)
                {
                    List<PageOrientation> availableOrientations = new List<PageOrientation>();
                    if (value.PageOrientationCapability.Contains(PageOrientation.Portrait))
                    {
                        availableOrientations.Add(PageOrientation.Portrait);
                    }
                    if (value.PageOrientationCapability.Contains(PageOrientation.Landscape))
                    {
                        availableOrientations.Add(PageOrientation.Landscape);
                    }
                    if (availableOrientations.Count == 0)
                    {
                        availableOrientations.Add(PageOrientation.Portrait);
                    }
                    this.AvailableOrientations = availableOrientations.AsReadOnly();
                }
                else
                {
                    this.AvailableOrientations = null;
                }
                this.RaisePropertyChanged(nameof(this.Capabilities));
            }
        }

        public bool CloseAfterPrint
        {
            get
            {
                return this._CloseAfterPrint;
            }
            set
            {
                this._CloseAfterPrint = value;
                this.RaisePropertyChanged(nameof(this.CloseAfterPrint));
            }
        }

        public int? CurrentPageNumber
        {
            get
            {
                return this._CurrentPageNumber;
            }
            set
            {
                this._CurrentPageNumber = value;
                this.RaisePropertyChanged(nameof(this.CurrentPageNumber));
            }
        }

        public ProgressRelayCommandDefaults DefaultProgressDialogSettings
        { get; }

        public bool HasFailed
        {
            get
            {
                return this._HasFailed;
            }
            set
            {
                this._HasFailed = value;
                this.RaisePropertyChanged(nameof(this.HasFailed));
            }
        }

        public bool IsLoading
        {
            get
            {
                return this._IsLoading;
            }
            set
            {
                this._IsLoading = value;
                this.RaisePropertyChanged(nameof(this.IsLoading));
            }
        }

        public bool MainWindowIsLoaded
        {
            get
            {
                return this._MainWindowIsLoaded;
            }
            // Clearing Pages lets the next read build the list now that this condition may hold.
            set
            {
                this._MainWindowIsLoaded = value;
                this.Pages = null;
                this.RaisePropertyChanged(nameof(this.MainWindowIsLoaded));
            }
        }

        /// <summary>
        /// Has no change notification of its own; Paginator_ComputePageCountCompleted raises it
        /// once a count is done.
        /// </summary>
        public int PageCount
        {
            get
            {
                return this.Paginator.PageCount;
            }
        }

        /// <summary>
        /// 10 units on each side, so PageItemSize is 20 wider and 20 taller than the zoomed page.
        /// </summary>
        public Thickness PageItemMargin
        {
            get
            {
                return new Thickness(10);
            }
        }

        public Size PageItemSize
        {
            get
            {
                return this._PageItemSize;
            }
            set
            {
                this._PageItemSize = value;
                this.RaisePropertyChanged(nameof(this.PageItemSize));
            }
        }

        public ObservableCollection<PreviewPage> Pages
        {
            // Builds the list only when none is stored, counting has not failed, a ticket and a
            // format exist, the window has loaded and the count is valid. Otherwise it returns
            // whatever is stored, possibly null. The lazy build raises no change notice.
            get
            {
                if (this._Pages == null && this.HasFailed == false && this.PrintTicket != null && this.MainWindowIsLoaded && this.SelectedFormat != null && this.Paginator.IsPageCountValid == true)
                {
                    ObservableCollection<PreviewPage> loadPages = new ObservableCollection<PreviewPage>();
                    for (int i = 0; i < this.Paginator.PageCount; i++)
                    {
                        loadPages.Add(new PreviewPage(this.Paginator, i));
                    }
                    this._Pages = loadPages;
                }
                return this._Pages;
            }
            set
            {
                this._Pages = value;
                this.RaisePropertyChanged(nameof(this.Pages));
            }
        }

        public DocumentPaginator Paginator
        {
            get;
            private set;
        }

        public ICommand PrintCommand
        {
            get
            {
                if (this._PrintCommand == null)
                {
                    // Executable only once a ticket and a print queue exist. The chosen format and
                    // orientation are copied into the ticket just before printing.
                    this._PrintCommand = new RelayICommand((p) => this.PrintTicket != null && this.SelectedPrintQueue != null, (p) =>
                    {
                        this.PrintTicket.PageMediaSize = this.SelectedFormat;
                        this.PrintTicket.PageOrientation = this.SelectedOrientation;

                        this.PrePrintEvent?.Invoke(this, EventArgs.Empty);

                        var printResult = ProgressDialog.Show((pd, d) =>
                        {

                            pd.Title = this.DefaultProgressDialogSettings.Title;
                            pd.IsIndeterminate = true;

                            var paginator = this.Paginator;

                            // A paginator that is shown as a preview, or one still generating, is
                            // cloned and the clone is switched out of preview mode. The displayed
                            // paginator keeps its state. Other paginator types are cloned with
                            // TryClone.
                            if (this.Paginator is LSDocumentPaginator lsp)
                            {
                                if (lsp.Properties.IsPreview || (this.Paginator is LSGeneratingPaginator generatingPaginator && generatingPaginator.IsGenerating))
                                {
                                    var newPaginator = lsp.Clone();
                                    newPaginator.Properties.IsPreview = false;
                                    paginator = newPaginator;
                                }
                            }
                            else
                            {
                                paginator = this.Paginator.TryClone();
                            }

                            // The queue's server and name are read through the dispatcher d. Wait
                            // holds this work until the asynchronous print ends, so the progress
                            // dialog stays up for the whole job.
                            PrintHelper.PrintAsync(paginator, d.Invoke(() => this.SelectedPrintQueue.HostingPrintServer), d.Invoke(() => this.SelectedPrintQueue.Name), this.PrintTicket, pd).Wait();
                        }, true, null);

                        // PrintFinished is raised only when printing neither threw nor was
                        // cancelled.
                        if (printResult.CaughtException == null && !printResult.IsCanceled)
                        {
                            this.PrintFinished?.Invoke(this, EventArgs.Empty);
                        }
                    });
                }
                return this._PrintCommand;
            }
        }

        public ObservableCollection<PrintQueue> Printers
        {
            get
            {
                // Local and connected queues are enumerated once, on first read; later reads
                // return the same collection.
                if (this._Printers == null)
                {
                    LocalPrintServer pserver = new LocalPrintServer();
                    this._Printers = new ObservableCollection<PrintQueue>(pserver.GetPrintQueues(new EnumeratedPrintQueueTypes[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections }));
                }
                return this._Printers;
            }
        }

        public PrintTicket PrintTicket
        {
            get
            {
                return this._PrintTicket;
            }
            set
            {
                this._PrintTicket = value;
                this.RaisePropertyChanged(nameof(this.PrintTicket));
            }
        }

        public PageMediaSize SelectedFormat
        {
            get
            {
                return this._SelectedFormat;
            }
            set
            {
                this._SelectedFormat = value;
                this.ReloadPreview();
                this.RaisePropertyChanged(nameof(this.SelectedFormat));
            }
        }

        public PageOrientation SelectedOrientation
        {
            get
            {
                return this._SelectedOrientation;
            }
            set
            {
                this._SelectedOrientation = value;
                this.ReloadPreview();
                this.RaisePropertyChanged(nameof(this.SelectedOrientation));
            }
        }

        public string SelectedPrinterName
        {
            get
            {
                return this._SelectedPrinterName;
            }
            set
            {
                this._SelectedPrinterName = value;
                this.RaisePropertyChanged(nameof(this.SelectedPrinterName));
            }
        }

        public PrintQueue SelectedPrintQueue
        {
            get
            {
                return this._SelectedPrintQueue;
            }
            // Capabilities must be set before SetPrintTicket, because building the ticket reads
            // the media sizes and AvailableOrientations that it provides.
            set
            {
                this._SelectedPrintQueue = value;
                this.Capabilities = value.GetPrintCapabilities();
                this.SetPrintTicket();
                this.RaisePropertyChanged(nameof(this.SelectedPrintQueue));
            }
        }

        /// <summary>
        /// Null for paginators other than LSDocumentPaginator; the setter ignores null and still
        /// raises the change notice.
        /// </summary>
        public bool? ShowAsPreview
        {
            get
            {
                if (this.Paginator is LSDocumentPaginator paginator)
                {
                    return paginator.Properties.IsPreview;
                }
                return null;
            }
            set
            {
                if (this.Paginator is LSDocumentPaginator paginator && value.HasValue)
                {
                    paginator.Properties.IsPreview = value.Value;
                }
                this.RaisePropertyChanged(nameof(this.ShowAsPreview));
            }
        }

        public double Zoom
        {
            get
            {
                return this._Zoom;
            }
            set
            {
                this._Zoom = value;
                this.ReloadPreview();
                this.RaisePropertyChanged(nameof(this.Zoom));
            }
        }

        private PersistentPrintPreviewSettings DialogSettings
        { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Writes the current state into the same DialogSettings object and returns it. Format,
        /// copy count and orientation are updated only while a ticket exists, and a ticket without
        /// a copy count stores 1.
        /// </summary>
        internal PersistentPrintPreviewSettings GetPrintSettings()
        {
            this.DialogSettings.PrintSettings.SelectedPrinterName = this.SelectedPrintQueue?.FullName;
            this.DialogSettings.Zoom = this.Zoom;
            this.DialogSettings.CloseAfterPrint = this.CloseAfterPrint;
            if (this.ShowAsPreview.HasValue)
            {
                this.DialogSettings.ShowAsPreview = this.ShowAsPreview.Value;
            }
            if (this.PrintTicket != null)
            {
                this.DialogSettings.PrintSettings.PageMediaSizeName = this.SelectedFormat?.PageMediaSizeName;
                this.DialogSettings.PrintSettings.CopyCount = this.PrintTicket.CopyCount ?? 1;
                this.DialogSettings.PrintSettings.Orientation = this.PrintTicket.PageOrientation;
            }

            return this.DialogSettings;
        }

        /// <summary>
        /// Null settings are replaced by defaults. The document's own defaults are then merged over
        /// the stored values, so the document wins wherever it sets a field. The zoom and preview
        /// values are applied next, and finally the ticket is rebuilt and the preview reloaded.
        /// </summary>
        internal void SetPrintSettings(PersistentPrintPreviewSettings settings)
        {
            if (settings == null)
            {
                settings = new PersistentPrintPreviewSettings();
            }
            this.DialogSettings = settings;
            if (settings.PrintSettings != null)
            {
                this.SelectedPrinterName = settings.PrintSettings.SelectedPrinterName;
            }

            if (this.Paginator is LSDocumentPaginator paginator)
            {
                this.DialogSettings.Merge(paginator.GetDefaultPrintSettings());
            }

            this.Zoom = settings.Zoom;
            this.ShowAsPreview = settings.ShowAsPreview;
            this.CloseAfterPrint = settings.CloseAfterPrint;
            this.SetPrintTicket();
            this.ReloadPreview();
        }

        private void
        ComputePageCountAsync()
        {
            this.IsLoading = true;
            this.Paginator.ComputePageCountAsync();
        }

        /// <summary>
        /// PageMediaSize gives the width and height; Landscape swaps them, so 816×1056 becomes
        /// 1056×816. The swap applies only when the ticket carries an orientation.
        /// </summary>
        private Size
        GetTargetSize()
        {
            if (this.SelectedFormat == null)
            {
                // With no format yet, the size is Size.Empty, which UpdateViewBoxSize keeps as it
                // is.
                return Size.Empty;
            }
            Size result = new Size(
                (double)this.SelectedFormat.Width.Value,
                (double)this.SelectedFormat.Height.Value);

            if (this.PrintTicket == null || !this.PrintTicket.PageOrientation.HasValue)
            {
                return result;
            }

            if (this.SelectedOrientation == PageOrientation.Landscape)
            {
                result = new Size(result.Height, result.Width);
            }

            return result;
        }

        /// <summary>
        /// HasFailed is set only by an error on a run that was not cancelled. The event fires only
        /// on the change from not failed to failed, so repeated failures notify once.
        /// </summary>
        private void Paginator_ComputePageCountCompleted(object sender, AsyncCompletedEventArgs e)
        {
            bool oldHasFailed = this.HasFailed;

            if (e.Cancelled == false && e.Error != null)
            {
                this.HasFailed = true;
            }
            else
            {
                this.HasFailed = false;
            }
            this.Pages = null;
            this.RaisePropertyChanged(nameof(this.PageCount));
            this.IsLoading = false;

            if (!oldHasFailed && this.HasFailed)
            {
                this.PaginatorComputePageCountCompleted?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Any change in the paginator's pages starts a fresh count, which sets IsLoading again.
        /// </summary>
        private void Paginator_PagesChanged(object sender, PagesChangedEventArgs e)
        {
            this.ComputePageCountAsync();
        }

        /// <summary>
        /// Gives the paginator the current page size, clears Pages and recomputes the item size
        /// that the panel lays out with.
        /// </summary>
        private void
        ReloadPreview()
        {
            this.Paginator.PageSize = this.GetTargetSize();
            this.Pages = null;
            this.UpdateViewBoxSize();
        }

        /// <summary>
        /// Starts from the queue's user ticket. With stored settings it looks up the media size by
        /// name in the capabilities, raises the copy count to at least 1 and defaults the
        /// orientation to Portrait. Without them, a missing or zero copy count becomes 1 and the
        /// first available orientation is used.
        /// </summary>
        private void
        SetPrintTicket()
        {
            if (this.SelectedPrintQueue == null)
            {
                return;
            }
            PrintTicket newPrintTicket = this.SelectedPrintQueue.UserPrintTicket;
            if (this.DialogSettings?.PrintSettings != null)
            {
                if (this.DialogSettings.PrintSettings.PageMediaSizeName.HasValue)
                {
                    newPrintTicket.PageMediaSize
                        = this.Capabilities.PageMediaSizeCapability.FindItem((i) => i.PageMediaSizeName == this.DialogSettings.PrintSettings.PageMediaSizeName);
                }

                if (this.DialogSettings.PrintSettings.CopyCount < 1)
                {
                    this.DialogSettings.PrintSettings.CopyCount = 1;
                }

                newPrintTicket.CopyCount = this.DialogSettings.PrintSettings.CopyCount;
                newPrintTicket.PageOrientation = this.DialogSettings.PrintSettings.Orientation ?? PageOrientation.Portrait;
            }
            else
            {
                if (newPrintTicket.CopyCount == null || newPrintTicket.CopyCount == 0)
                {
                    newPrintTicket.CopyCount = 1;
                }
                newPrintTicket.PageOrientation = this.AvailableOrientations[0];
            }
            this.PrintTicket = newPrintTicket;
            this.ReloadPreview();
        }

        /// <summary>
        /// A 816×1056 page at zoom 0.5 becomes 408×528, and the 10-unit margin on every side makes
        /// it 428×548.
        /// </summary>
        private void
        UpdateViewBoxSize()
        {
            var targetSize = this.GetTargetSize();
            if (!targetSize.IsEmpty)
            {
                targetSize.Width *= this.Zoom;
                targetSize.Height *= this.Zoom;
            }

            this.PageItemSize = targetSize.AddThickness(this.PageItemMargin);
        }

        #endregion Methods
    }
}
