/*
 * Code-behind for a MahApps-styled print preview window. It wraps the given DocumentPaginator in a
 * PrintPreviewViewModel that becomes the DataContext. Once loaded, it wires the list box's scroll
 * viewer for wheel scrolling, Alt horizontal scrolling, Ctrl zoom and jumps to a page typed into
 * the page box. Open windows share a static list and the process-wide WPF data-binding trace
 * source: each window adds a listener that shows binding errors in a collapsible trace panel, and
 * the last window to close restores the trace level. Print settings are saved and restored as the
 * additional object of the window state.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using de.BrileTia.Core;
using de.BrileTia.Printing;
using de.BrileTia.UI;
using de.BrileTia.UI.SaveWindowState;

namespace de.BrileTia.Metro.Dialogs.Printing
{
    partial class PrintPreviewWindow : StandaloneMetroWindow
    {
        #region Fields

        /// <summary>
        /// Binding trace level read when a window initializes; it is written back only when the
        /// last open window closes.
        /// </summary>
        private static SourceLevels defaultTraceSourceLevel = SourceLevels.Off;

        // Windows.Count Property is not thread safe, so we want to use a different method.
        private static System.Collections.Generic.List<PrintPreviewWindow> windows = new System.Collections.Generic.List<PrintPreviewWindow>();

        /// <summary>
        /// Per-window listener on the shared DataBindingSource; its WriteEvent feeds the trace text
        /// box, and OnClosing removes it.
        /// </summary>
        private EventTraceListener eventTraceListener;

        private PrintPanel listBoxPrintPanel;

        /// <summary>
        /// Found inside the list box template by the Loaded handler and null until then, so the
        /// wheel and page-number handlers depend on the window having loaded.
        /// </summary>
        private ScrollViewer listBoxScrollViewer;

        private PrintPreviewViewModel vModel;

        #endregion

        #region Constructors and Destructors

        static PrintPreviewWindow()
        {
            // Registers the settings type with the window-state XML serializer, so the object that
            // OnSaveWindowStatesSaving stores as Additional can be written and read back.
            XMLSaveWindowStatesSerializer.GlobalAdditionalTypes.Add(typeof(PersistentPrintPreviewSettings));
        }

        public PrintPreviewWindow(DocumentPaginator document, PrintPreviewDialog printPreviewDialog)
            : base(StringResourceLoader.Instance, printPreviewDialog)
        {
            // Runs before InitializeComponent, so a host without MahApps resources fails at
            // construction with an exception.
            CheckLoadedMahApps();

            this.InitializeComponent();

            RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.HighQuality);

            // The handler removes itself on its first run; the template parts it looks up exist
            // only after loading.
            this.Loaded += this.MetroWindow_Loaded_FireOnce;
            this.SetupViewModel(document);
        }

        #endregion

        #region Protected Methods

        protected override void InternalOnInitialized(EventArgs e)
        {
            base.InternalOnInitialized(e);

            // Registered before the trace settings change, so the count in OnClosing includes this
            // window.
            PrintPreviewWindow.windows.Add(this);

            this.eventTraceListener = new EventTraceListener();
            this.eventTraceListener.WriteEvent += this.EventTraceListener_WriteEvent;
            // Refresh rereads the trace settings from the application configuration before the
            // current level is captured.
            PresentationTraceSources.Refresh();
            // The level is saved before Error is OR-ed in, so binding errors reach the listener
            // and no level already set is lowered.
            PrintPreviewWindow.defaultTraceSourceLevel = PresentationTraceSources.DataBindingSource.Switch.Level;
            PresentationTraceSources.DataBindingSource.Switch.Level |= SourceLevels.Error;
            PresentationTraceSources.DataBindingSource.Listeners.Add(this.eventTraceListener);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            PrintPreviewWindow.windows.Remove(this);

            // Windows.Count Property is not thread safe, so we want to use a different method.
            if (PrintPreviewWindow.windows.Count == 0)
            {
                // Only the last window restores the shared level; windows that close earlier leave
                // it raised for the others.
                PresentationTraceSources.Refresh();
                PresentationTraceSources.DataBindingSource.Switch.Level = PrintPreviewWindow.defaultTraceSourceLevel;
            }
            PresentationTraceSources.DataBindingSource.Listeners.Remove(this.eventTraceListener);
        }

        protected override void OnSaveWindowStatesLoaded(SaveWindowStates sws, LSGenericEventArgs<object> additionalData)
        {
            base.OnSaveWindowStatesLoaded(sws, additionalData);

            // Additional data of any other type, or null, is ignored, and the view model keeps its
            // current settings.
            if (additionalData.Value is PersistentPrintPreviewSettings pSettings)
            {
                this.vModel.SetPrintSettings(pSettings);
            }
        }

        protected override void OnSaveWindowStatesSaving(SaveWindowStates sws, LSGenericEventArgs<StateObject> states)
        {
            base.OnSaveWindowStatesSaving(sws, states);

            // Replaces whatever Additional holds with the current print settings; the type
            // registered in the static constructor lets the serializer store them.
            states.Value.Additional = this.vModel.GetPrintSettings();
        }

        #endregion

        #region Private Methods

        private void CheckLoadedMahApps()
        {
            // A null Application.Current makes the expression null, which ?? turns into false, so
            // the exception is thrown.
            if (!(Application.Current?.ContainsMahAppsResources() ?? false))
            {
                throw new Exception("Application does not define any MahApps resources!");
            }
        }

        private void CloseBindingTrace_Click(object sender, RoutedEventArgs e)
        {
            this.bindingTraceGroupBox.Visibility = Visibility.Collapsed;
        }

        private void currentPageNumberTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            string text = ((System.Windows.Controls.TextBox)sender).Text;
            // Text that already equals the current page number does not scroll again, so values
            // pushed from the view model while scrolling cause no extra jump.
            if (text != this.vModel.CurrentPageNumber?.ToString())
            {
                // The typed page, or page 1 for text that is no number, clamped to PageCount; with
                // page height 500 and page 3, the offset is 1000.
                int index = Math.Min(int.TryParse(text, out int typedPage) ? typedPage : 1, this.vModel.PageCount) - 1;
                double verticalOffset = this.vModel.PageItemSize.Height * index;
                this.listBoxScrollViewer.ScrollToVerticalOffset(verticalOffset);
            }
        }

        private void EventTraceListener_WriteEvent(object sender, string e)
        {
            // Trace events can be written from any thread; off the UI thread, the method re-enters
            // itself through a blocking Dispatcher.Invoke.
            if(this.Dispatcher.CheckAccess())
            {
                if(this.bindingTraceGroupBox.Visibility != Visibility.Visible)
                {
                    this.bindingTraceGroupBox.Visibility = Visibility.Visible;
                }
                // Text is only appended, never trimmed, and the view scrolls to the newest entry;
                // the panel is shown again even if the user closed it.
                this.bindingTraceTextBox.Text += e;
                this.bindingTraceScrollViewer.ScrollToEnd();
            }
            else
            {
                this.Dispatcher.Invoke(() => this.EventTraceListener_WriteEvent(sender, e));
            }
        }

        private void ListBoxScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // With Alt held, the wheel scrolls horizontally by the delta; one notch of 120 moves
            // the view 120 units to the left.
            if(Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                this.listBoxScrollViewer.ScrollToHorizontalOffset(this.listBoxScrollViewer.HorizontalOffset - e.Delta);
            }
            else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // One notch (Delta 120) changes the zoom by 0.12, and the result is clamped to the
                // slider's Minimum and Maximum before it is assigned.
                double newZoom = this.zoomSlider.Value + (e.Delta / 1000.0);
                if (newZoom < this.zoomSlider.Minimum)
                {
                    newZoom = this.zoomSlider.Minimum;
                }
                else if (newZoom > this.zoomSlider.Maximum)
                {
                    newZoom = this.zoomSlider.Maximum;
                }
                this.zoomSlider.Value = newZoom;
            }
            else
            {
                // A positive delta, from rolling the wheel away from the user, lowers the offset
                // and scrolls up.
                double newVerticalOffset = this.listBoxScrollViewer.VerticalOffset - e.Delta;
                this.listBoxScrollViewer.ScrollToVerticalOffset(newVerticalOffset);
            }

            // Marking the event handled stops the scroll viewer's own wheel scrolling from adding
            // to the offset set here.
            e.Handled = true;
        }

        private void MetroWindow_Loaded_FireOnce(object sender, RoutedEventArgs e)
        {
            this.Loaded -= this.MetroWindow_Loaded_FireOnce;
            this.listBoxScrollViewer = this.listBox.FindChild<ScrollViewer>();
            this.listBoxPrintPanel = this.listBox.FindChild<PrintPanel>();
            this.listBoxScrollViewer.PreviewMouseWheel += this.ListBoxScrollViewer_PreviewMouseWheel;
            this.bindingTraceGroupBox.Visibility = Visibility.Collapsed;
            this.vModel.MainWindowIsLoaded = true;
        }

        private void PrintPanel_FirstVisiblePageChanged(object sender, int? e)
        {
            // Converts the panel's zero-based page index to a one-based number; index 2 shows page
            // 3, and null stays null through the lifted addition.
            this.vModel.CurrentPageNumber = e + 1;
        }

        private void SetupViewModel(DocumentPaginator document)
        {
            this.vModel = new PrintPreviewViewModel(document, this.Title);
            this.DataContext = this.vModel;

            // Both completion handlers marshal their UI work through the Dispatcher, since these
            // events may arrive on another thread.
            this.vModel.PrintFinished += this.VModel_PrintFinished;
            this.vModel.PaginatorComputePageCountCompleted += this.VModel_PaginatorComputePageCountCompleted;
        }

        private void VModel_PaginatorComputePageCountCompleted(PrintPreviewViewModel source, AsyncCompletedEventArgs e)
        {
            // An error box appears only when the count finished uncancelled with an error;
            // cancellations stay silent.
            if(!e.Cancelled && e.Error != null)
            {
                _ = this.Dispatcher.Invoke(() => MetroMessageBox.ShowError(e.Error));
            }
        }

        private void VModel_PrintFinished(PrintPreviewViewModel source, EventArgs args)
        {
            if (vModel.CloseAfterPrint)
            {
                // Closing is dispatched because PrintFinished may be raised off the UI thread.
                this.Dispatcher.Invoke(() => this.Close());
            }
        }

        private void ZoomSlider_ResetZoomEventHandler(object sender, EventArgs e)
        {
            // The reset writes the view model's Zoom, not the slider value.
            this.vModel.Zoom = 1.0;
        }

        #endregion
    }
}
