/*
 * Turns an image file into a Base64 string for pasting into XAML, optionally wrapped in a brush
 * markup-extension element with namespace declarations, and shows a preview of the image. Choosing
 * a file through the command sets FileName and loads the preview. The setters of FileName,
 * IncludeNamespaces, GenerateBrush and IsInitialLoading each re-run GenerateOutput, which reads
 * the file on a worker task and posts the text back to Output through the captured dispatcher.
 * While IsInitialLoading is true, regeneration is skipped, so several options can be set before
 * the output is built. The copy command is enabled only when Output holds non-whitespace text.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;
using Microsoft.Win32;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    internal class Base64ImageGeneratorViewModel : NotifyBase
    {
        /// <summary>
        /// Starts with a line break and tab so it can be placed right after the element name in the
        /// opening tag, and it declares the lswpf and sys prefixes the wrapped output uses.
        /// </summary>
        public const string IncludeNamespacesString = "\r\n\txmlns:lswpf=\"clr-namespace:de.BrileTia.UI;assembly=LSDOTNETUI\"\r\n\txmlns:sys=\"clr-namespace:System;assembly=mscorlib\"";

        /// <summary>
        /// {0} takes the namespace declarations or an empty string, and {1} takes the Base64 text.
        /// </summary>
        public const string IncludeBrushStringTemplate = "<lswpf:Base64ImageBrushMarkupExtension{0}>\r\n\t<sys:String>{1}</sys:String>\r\n</lswpf:Base64ImageBrushMarkupExtension>";

        private RelayICommand _ChangeFileNameCommand;
        public ICommand ChangeFileNameCommand
        {
            get
            {
                if (_ChangeFileNameCommand == null)
                {
                    _ChangeFileNameCommand = new RelayICommand((p) =>
                    {
                        var dlg = new OpenFileDialog()
                        {
                            Filter = AppEx.CurrentAppEx.FindString("saveFileDialogImageFilter"),
                        };
                        var res = dlg.ShowDialog();
                        if (res != true)
                            return;
                        FileName = dlg.FileName;
                        // Called after FileName is set, because GenerateOutput loads a preview
                        // only while ImagePreview is still null, so a later file would otherwise
                        // keep the old preview.
                        LoadPreviewImage(Dispatcher.CurrentDispatcher);
                    });
                }
                return _ChangeFileNameCommand;
            }
        }

        private string _FileName;
        public string FileName
        {
            get { return _FileName; }
            set
            {
                _FileName = value;
                RaisePropertyChanged(nameof(FileName));
                GenerateOutput();
            }
        }

        private bool _IncludeNamespaces = true;
        public bool IncludeNamespaces
        {
            get { return _IncludeNamespaces; }
            set
            {
                _IncludeNamespaces = value;
                RaisePropertyChanged(nameof(IncludeNamespaces));
                GenerateOutput();
            }
        }


        private bool _GenerateBrush = true;
        public bool GenerateBrush
        {
            get { return _GenerateBrush; }
            set
            {
                _GenerateBrush = value;
                RaisePropertyChanged(nameof(GenerateBrush));
                GenerateOutput();
            }
        }


        private bool _IsInitialLoading;
        public bool IsInitialLoading
        {
            get { return _IsInitialLoading; }
            set
            {
                _IsInitialLoading = value;
                RaisePropertyChanged(nameof(IsInitialLoading));
                GenerateOutput();
            }
        }

        private string _Output;
        public string Output
        {
            get { return _Output; }
            set
            {
                _Output = value;
                RaisePropertyChanged(nameof(Output));
            }
        }

        private ImageSource _ImagePreview;
        public ImageSource ImagePreview
        {
            get { return _ImagePreview; }
            set
            {
                _ImagePreview = value;
                RaisePropertyChanged(nameof(ImagePreview));
            }
        }


        private RelayICommand _CopyOutpurCommand;
        public ICommand CopyOutpurCommand
        {
            get
            {
                if (_CopyOutpurCommand == null)
                {
                    _CopyOutpurCommand = new RelayICommand((p) => !string.IsNullOrWhiteSpace(Output), (p) =>
                    {
                        Clipboard.SetText(Output, TextDataFormat.Text);
                    });
                }
                return _CopyOutpurCommand;
            }
        }

        #region generate output

        /// <summary>
        /// Belongs to the most recent output task, and each GenerateOutput call cancels it before
        /// creating a new one.
        /// </summary>
        private CancellationTokenSource cancelTokenSource;

        private void GenerateOutput()
        {
            // Returns before touching the preview or the cancellation source, so nothing is read
            // while options are being initialised.
            if (IsInitialLoading)
                return;
            // Captured on the calling thread so the continuation, which runs on a pool thread, can
            // hand the result back to it.
            var disp = Dispatcher.CurrentDispatcher;

            // Loads the preview on a pool thread, and LoadPreviewImage itself builds the bitmap on
            // disp.
            if (ImagePreview == null)
                Task.Run(() => LoadPreviewImage(disp));

            if (cancelTokenSource != null)
                cancelTokenSource.Cancel();

            // With no file chosen, the output is cleared; any pending task was already cancelled
            // just above.
            if (FileName == null)
            {
                Output = null;
                return;
            }

            cancelTokenSource = new CancellationTokenSource();
            Task.Run(() =>
            {
                byte[] buffer;
                using (var fs = File.OpenRead(FileName))
                {
                    buffer = new byte[fs.Length];
                    // A single Read call must fill the whole buffer, and a short read raises an
                    // error that the continuation reports.
                    if (fs.Read(buffer, 0, buffer.Length) != buffer.Length)
                        throw new FileLoadException("Can not read file to completion");
                }
                var str = Convert.ToBase64String(buffer);
                // With both options on, the text begins with
                // <lswpf:Base64ImageBrushMarkupExtension, then the two xmlns lines, then the
                // Base64 text inside a sys:String element.
                if (GenerateBrush)
                    str = $"<lswpf:Base64ImageBrushMarkupExtension{(IncludeNamespaces ? IncludeNamespacesString : string.Empty)}>\r\n\t<sys:String>" + str + "</sys:String>\r\n</lswpf:Base64ImageBrushMarkupExtension>";
                return str;
            }, cancelTokenSource.Token)
                .ContinueWith((t) =>
                {
                    // A faulted task, such as one for a missing file or a short read, is reported
                    // in a message box.
                    if (t.IsFaulted)
                    {
                        MetroMessageBox.Show(AppEx.CurrentAppEx.FindString("loadingErrorMessage", t.Exception), AppEx.CurrentAppEx.FindString("error"), MessageBoxButton.OK);
                    }
                    else
                    {
                        // The result is assigned on the dispatcher thread so the property change
                        // reaches the bindings there.
                        disp.Invoke(() => Output = t.Result);
                    }
                });
        }

        private void LoadPreviewImage(Dispatcher dispatcher)
        {
            // Does nothing when the file is missing, and also when FileName is null.
            if (!File.Exists(FileName))
                return;
            try
            {
                using (var fs = File.OpenRead(FileName))
                {
                    // The bitmap is created on the dispatcher thread that will own it. The OnLoad
                    // cache option makes EndInit read the whole stream, so the stream can be
                    // disposed when the using block ends.
                    dispatcher.Invoke(() =>
                    {
                        var bi = new BitmapImage();
                        bi.BeginInit();
                        bi.StreamSource = fs;
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.EndInit();
                        ImagePreview = bi;
                    });
                }
            }
            catch (Exception exc)
            {
                exc.ShowAsErrorMessageBox();
            }
        }

        #endregion




    }
}
