/*
 * Backs the form that creates or edits a drawing, exposing the item and commands to open it, pick
 * its article, and replace its file or preview image. A replacement copies the chosen source to
 * the drawing's final location under a cancellable progress dialog. Before that, it deletes any
 * file copied earlier in this form, but not the stored one. If the copy is cancelled, the path
 * falls back to the stored value captured in the constructor. Picking a file sets IsEdit, which
 * disables article selection.
 */
using de.BrileTia.Core.IO;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using Microsoft.Win32;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    internal class ZeichnungErstellenBearbeitenViewModel : NotifyBase
    {
        private RelayICommand _ChangeFileCommand;

        private RelayICommand _ChangePreviewCommand;

        /// <summary>
        /// The constructor sets it, and it turns true after any confirmed file pick.
        /// </summary>
        private bool _IsEdit = false;

        private Zeichnung _Item;

        private RelayICommand _OpenCommand;

        private RelayICommand _SelectItemCommand;

        /// <summary>
        /// The stored files of the drawing as it was opened: once replaced, the list removes them
        /// after OK (PostUpdate), so Cancel leaves them.
        /// </summary>
        private readonly string _GespeicherterSpeicherort;

        /// <summary>
        /// Captured at construction like the stored location, so a cancelled copy or a second
        /// replacement can tell the original preview from one copied in this form.
        /// </summary>
        private readonly string _GespeicherteVorschauDatei;

        public ZeichnungErstellenBearbeitenViewModel(Zeichnung item, bool isEdit)
        {
            Item = item;
            IsEdit = isEdit;
            _GespeicherterSpeicherort = item.Speicherort;
            _GespeicherteVorschauDatei = item.VorschauDatei;
        }

        public ICommand ChangeFileCommand
        {
            get
            {
                if (_ChangeFileCommand == null)
                {
                    // No filter is passed, so any file type can be chosen as the drawing file.
                    _ChangeFileCommand = new RelayICommand(p => DoFileSelect(false, null));
                }

                return _ChangeFileCommand;
            }
        }

        public ICommand ChangePreviewCommand
        {
            get
            {
                if (_ChangePreviewCommand == null)
                {
                    // Limits the picker to the localized image filter and marks the copy as a
                    // preview file.
                    _ChangePreviewCommand = new RelayICommand(p => DoFileSelect(true, AppEx.CurrentAppEx.FindString("saveFileDialogImageFilter")));
                }

                return _ChangePreviewCommand;
            }
        }

        public bool IsEdit
        {
            get
            {
                return _IsEdit;
            }
            private set
            {
                _IsEdit = value; RaisePropertyChanged("IsEdit");
            }
        }

        public Zeichnung Item
        {
            get
            {
                return _Item;
            }
            set
            {
                _Item = value; RaisePropertyChanged("Item");
            }
        }

        public ICommand OpenCommand
        {
            get
            {
                if (_OpenCommand == null)
                {
                    _OpenCommand = new RelayICommand(p => ZeichnungHelper.Open(Item));
                }

                return _OpenCommand;
            }
        }

        public ICommand SelectItemCommand
        {
            get
            {
                if (_SelectItemCommand == null)
                {
                    // CanExecute is false while IsEdit is true, so the article cannot be changed
                    // on an existing drawing or once a file has been copied in this form.
                    _SelectItemCommand = new RelayICommand(p => !IsEdit, p =>
                    {
                        var dlg = new ArtikelAuswahl(false, false);
                        if (dlg.ShowDialog() == true)
                        {
                            // ID and designation are set together, so the item shows the article
                            // it points to.
                            Item.ArtikelID = dlg.SelectedItem.ID;
                            Item.ArtikelBezeichnung = dlg.SelectedItem.Bezeichnung;
                        }
                    });
                }

                return _SelectItemCommand;
            }
        }

        private void CopyFile(string source, string destination)
        {
            ProgressDialog.Show((dlg, dispatcher) =>
            {
                dlg.IsIndeterminate = true;
                dlg.CanCancel = true;
                dlg.Title = AppEx.AppFindString("copy");

                // Creates the target folder first, so a copy into a folder that does not exist yet
                // can proceed.
                var path = Path.GetDirectoryName(destination);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                dlg.Max = 100;
                // The callback gets progress as a fraction: 0.37 shows 37 of Max 100. Returning
                // false after Cancel stops the copy.
                LSFile.CopyFile(source, destination, p =>
                {
                    dlg.Value = (long)(p * 100);
                    return !dlg.IsCanceled;
                }, 4096);

                // A cancelled copy may leave a partial file; deleting it lets DoFileSelect detect
                // the cancel through File.Exists.
                if (dlg.IsCanceled)
                {
                    File.Delete(destination);
                }
            }, true, null);
        }

        private void DoFileSelect(bool isPreviewFile, string filter = null)
        {
            var dlg = new OpenFileDialog { Filter = filter };
            // Cancelling the picker returns before anything changes, IsEdit included.
            if (dlg.ShowDialog() != true)
                return;
            IsEdit = true;
            string destinationfile = Zeichnung.GetFinalFileNameFromSourceFile(dlg.FileName, isPreviewFile);
            if (isPreviewFile)
            {
                // A file copied earlier in this form is deleted before the path changes, while it
                // can still be found through the item; the stored file stays until OK.
                if (Item.VorschauDatei != _GespeicherteVorschauDatei)
                    Item.TryDeletePreviewFile();
                Item.VorschauDatei = destinationfile;
                // The item stores only the final file name. The copy target is the absolute path,
                // read after the assignment so it uses the new name.
                destinationfile = Item.AbsolutePreviewFilePath;
            }
            else
            {
                // Same rule for the drawing file: only a copy made in this form is deleted, never
                // the stored file.
                if (Item.Speicherort != _GespeicherterSpeicherort)
                    Item.TryDeleteFile();
                Item.Speicherort = destinationfile;
                destinationfile = Item.AbsoluteFilePath;
            }
            CopyFile(dlg.FileName, destinationfile);

            // A cancelled copy leaves no file, so the drawing keeps its stored file.
            if (!File.Exists(destinationfile))
            {
                // Example: stored path a.pdf, then a cancelled copy of b.pdf leaves Speicherort at
                // a.pdf again.
                if (isPreviewFile)
                    Item.VorschauDatei = _GespeicherteVorschauDatei;
                else
                    Item.Speicherort = _GespeicherterSpeicherort;
            }

            if (isPreviewFile)
            {
                // Cleared after every preview pick, cancelled or not, so no image loaded before
                // the change stays on the item.
                Item.PreviewImage = null;
            }


        }
    }
}
