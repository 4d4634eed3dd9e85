/*
 * Backs the create/edit screen for an incoming invoice (EingangsRechnung): the base class loads,
 * saves and deletes Item, and this view model adds supplier selection, an attached file, order
 * positions and a wider search. Choosing a file copies it into the invoice's FileDirectory at
 * once, while removing it only clears FileName and FileType, and PostSave later deletes every
 * other file in that folder. PreLoad resets the order positions and PostLoad rebuilds them from
 * BestellungID, and PostDelete removes the folder after the base delete.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    internal class EingangsRechnungErstellenBearbeitenViewModel : ErstellenBearbeitenViewModelBase<EingangsRechnung>
    {
        /// <summary>
        /// Positions of the order the invoice refers to; PreLoad sets it to null and PostLoad sets
        /// it only when the loaded invoice has a BestellungID.
        /// </summary>
        private BestellungPositionListEditViewModel _BestellungPositionen;
        private RelayICommand _ClearSupplierCommand;
        /// <summary>
        /// Created on first access and kept for the view model's lifetime; unlike
        /// BestellungPositionen it is not reset when another invoice loads.
        /// </summary>
        private KostenstelleListEditViewModel _Kostenstellen;
        private RelayICommand _OpenFileCommand;
        private RelayICommand _RemoveFileCommand;
        private RelayICommand _SelectFileCommand;
        private RelayICommand _SelectSupplierCommand;

        public BestellungPositionListEditViewModel BestellungPositionen
        {
            get { return _BestellungPositionen; }
            set
            {
                _BestellungPositionen = value;
                RaisePropertyChanged(nameof(BestellungPositionen));
            }
        }

        public ICommand ClearSupplierCommand
        {
            get
            {
                // Each command is built once on first access and cached in its field, so bindings
                // always get the same instance.
                if (_ClearSupplierCommand == null)
                {
                    _ClearSupplierCommand = new RelayICommand(p =>
                    {
                        // Enabled only while a supplier is set; executing clears ID and name
                        // together so a display name never remains without its ID.
                        return Item != null && Item.LieferantID != null;
                    }, p =>
                    {
                        Item.LieferantID = null;
                        Item.LieferantName = null;
                    });
                }
                return _ClearSupplierCommand;
            }
        }

        public KostenstelleListEditViewModel Kostenstellen
        {
            get
            {
                if (_Kostenstellen == null)
                {
                    _Kostenstellen = new KostenstelleListEditViewModel();
                }
                return _Kostenstellen;
            }
        }

        public ICommand OpenFileCommand
        {
            get
            {
                if (_OpenFileCommand == null)
                {
                    _OpenFileCommand = new RelayICommand(p =>
                    {
                        // Enabled only when a file name is recorded; any failure starting the
                        // process, such as a missing file, is shown to the user instead of
                        // propagating.
                        return Item != null && !String.IsNullOrWhiteSpace(Item.FileName);
                    }, p =>
                    {
                        try
                        {
                            System.Diagnostics.Process.Start(Item.FullPath);
                        }
                        catch (Exception ex)
                        {
                            ex.ShowAsErrorMessageBox();
                        }
                    });
                }
                return _OpenFileCommand;
            }
        }

        public ICommand RemoveFileCommand
        {
            get
            {
                if (_RemoveFileCommand == null)
                {
                    _RemoveFileCommand = new RelayICommand(p =>
                    {
                        return Item != null && !String.IsNullOrWhiteSpace(Item.FileName);
                    }, p =>
                    {
                        // Answering anything but Yes leaves the invoice unchanged. On Yes only the
                        // fields are cleared; the file stays on disk until PostSave, which deletes
                        // every file in the folder whose name differs from FileName, and a null
                        // FileName matches none.
                        if (MetroMessageBox.Show(AppEx.AppFindString("deleteFileQuestion"), AppEx.AppFindString("deleteFile"), MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        {
                            return;
                        }
                        Item.FileType = null;
                        Item.FileName = null;
                    });
                }
                return _RemoveFileCommand;
            }
        }

        public ICommand SelectFileCommand
        {
            get
            {
                if (_SelectFileCommand == null)
                {
                    _SelectFileCommand = new RelayICommand(p =>
                    {
                        return Item != null;
                    }, p =>
                    {
                        var ofd = new OpenFileDialog();
                        // A cancelled dialog returns false or null, and either ends the command
                        // without copying.
                        if (ofd.ShowDialog() != true)
                        {
                            return;
                        }
                        ProgressDialog.Show((dlg, d) =>
                        {
                            dlg.Title = AppEx.AppFindString("import");
                            dlg.Title = ofd.FileName;
                            // The folder is created first because File.Copy does not create
                            // directories; CreateDirectory does nothing if it already exists.
                            Directory.CreateDirectory(Item.FileDirectory);
                            var fn = Path.GetFileName(ofd.FileName);
                            var path = Path.Combine(Item.FileDirectory, fn);
                            // Overwrite is true, so a file with the same name already in the
                            // folder is replaced; an earlier attachment with another name stays
                            // until PostSave deletes it.
                            File.Copy(ofd.FileName, path, true);
                            Item.FileType = null;
                            Item.FileName = fn;
                            Item.FileType = WWSFileTypeHelper.TryGetTypeOfFile(fn);
                        });
                    });
                }
                return _SelectFileCommand;
            }
        }

        public ICommand SelectSupplierCommand
        {
            get
            {
                if (_SelectSupplierCommand == null)
                {
                    _SelectSupplierCommand = new RelayICommand(p =>
                    {
                        return Item != null;
                    }, p =>
                    {
                        var lieferantAuswahl = new LieferantAuswahl();
                        // Cancelling keeps the current supplier; on OK the chosen supplier's ID
                        // and Name are copied together.
                        if (lieferantAuswahl.ShowDialog() != true)
                        {
                            return;
                        }
                        Item.LieferantID = lieferantAuswahl.SelectedItem.ID;
                        Item.LieferantName = lieferantAuswahl.SelectedItem.Name;
                    });
                }
                return _SelectSupplierCommand;
            }
        }

        protected override SelectBuilder GetSearchItemcommand(string str)
        {
            // The supplier table is joined so its Name can be tested, and the base condition is
            // ORed with the extra matches, so an invoice is found when the base condition holds or
            // str matches its Rechnungsnummer, BestellungID, Price, PayedAmount or supplier Name.
            var cmd = base.GetSearchItemcommand(str);
            cmd.AddLieferantSelectAndJoin<EingangsRechnung>(nameof(EingangsRechnung.LieferantID), nameof(EingangsRechnung.LieferantName), true);
            cmd.Where = new OrWhere()
            {
                cmd.Where,
                LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<EingangsRechnung>(nameof(EingangsRechnung.Rechnungsnummer), str),
                LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<EingangsRechnung>(nameof(EingangsRechnung.BestellungID), str),
                LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<EingangsRechnung>(nameof(EingangsRechnung.Price), str),
                LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<EingangsRechnung>(nameof(EingangsRechnung.PayedAmount), str),
                LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<Lieferant>("Name", str),
            };
            return cmd;
        }

        protected override void PostDelete(EingangsRechnung item)
        {
            base.PostDelete(item);
            // The folder with the attached file is removed recursively; a missing folder is
            // skipped, so invoices without a file delete without error.
            if (Directory.Exists(item.FileDirectory))
            {
                Directory.Delete(item.FileDirectory, true);
            }
        }

        protected override void PostLoad(EingangsRechnung item)
        {
            base.PostLoad(item);
            if (item.BestellungID != null)
            {
                // A Bestellung carrying only its ID is enough to build the positions list for that
                // order.
                var b = new Bestellung() { ID = item.BestellungID.Value };
                BestellungPositionen = new BestellungPositionListEditViewModel(b);
            }
        }

        protected override void PostSave(EingangsRechnung item, ProgressDialog progress, System.Windows.Threading.Dispatcher dispatcher)
        {
            // A file chosen before the first save was copied into the folder of ID 0; after the
            // insert it moves into the folder of the new ID.
            var ungespeichert = new EingangsRechnung { FileName = item.FileName }.FullPath;
            // The move happens only once an ID has been assigned, the target does not exist yet
            // and the ID-0 copy does, so saving again with the file already in place changes
            // nothing.
            if (ungespeichert != null && item.ID != 0 && !File.Exists(item.FullPath) && File.Exists(ungespeichert))
            {
                Directory.CreateDirectory(item.FileDirectory);
                File.Move(ungespeichert, item.FullPath);
            }
            try
            {
                // Every file whose name differs from FileName, compared case-insensitively, is
                // deleted, which drops replaced or removed attachments; any error, such as the
                // folder not existing for an invoice without a file, is ignored so the save still
                // completes.
                foreach (var file in Directory.EnumerateFiles(item.FileDirectory))
                {
                    if (!Path.GetFileName(file).Equals(item.FileName, StringComparison.OrdinalIgnoreCase))
                    {
                        File.Delete(file);
                    }
                }
            }
            catch (Exception)
            {
                //Doesn't matter
            }
        }

        protected override void PreLoad()
        {
            base.PreLoad();
            // Cleared before each load so the previous invoice's positions do not remain when the
            // next one has no order.
            BestellungPositionen = null;
        }

        protected override long? SelectItemInAuswahlDialog(string searchText)
        {
            // Returns the ID of the invoice picked in the dialog, which opens with searchText
            // already filled in, or null when the dialog is cancelled.
            var wd = new EingangsRechnungAuswahl() { SearchText = searchText };
            if (wd.ShowDialog() == true)
            {
                return wd.SelectedItem.ID;
            }
            return null;
        }
    }
}
