/*
 * Lists drawings, optionally filtered by one article chosen through the ArtikelAuswahl dialog, and
 * keeps drawing files on disk in step with the rows. Choosing or clearing the article replaces
 * SelectedArtikel, which resets Items and changes the ArtikelID filter added in
 * GetAdditionalSelectWhere. After a delete, the drawing's file, preview and directory are removed.
 * After an update, only files whose paths changed are removed, and a cancelled create removes what
 * the dialog left behind. OpenDrawingCommand hands the selected drawing to ZeichnungHelper.
 */
using System.Windows.Input;
using System.Windows.Threading;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    class ZeichnungenListEditViewModel : ListEditViewModelBase<Zeichnung, long>
    {
        /// <summary>
        /// Each command is built on its first get and cached in its field, so bindings keep getting
        /// the same instance.
        /// </summary>
        private RelayICommand _ClearSelectArtikelCommand;
        public ICommand ClearSelectArtikelCommand
        {
            get
            {
                if (_ClearSelectArtikelCommand == null)
                {
                    // Can execute only while an article is selected. Executing sets it to null,
                    // which also drops the article filter.
                    _ClearSelectArtikelCommand = new RelayICommand((object p) => SelectedArtikel != null, (object p) =>
                    {
                        SelectedArtikel = null;
                    });
                }

                return _ClearSelectArtikelCommand;
            }
        }

        private RelayICommand _OpenDrawingCommand;
        public ICommand OpenDrawingCommand
        {
            get
            {
                if (_OpenDrawingCommand == null)
                {
                    _OpenDrawingCommand = new RelayICommand((object p) => SelectedItem != null, (object p) =>
                    {
                        ZeichnungHelper.Open(SelectedItem);
                    });
                }

                return _OpenDrawingCommand;
            }
        }

        private RelayICommand _SelectArtikelCommand;
        public ICommand SelectArtikelCommand
        {
            get
            {
                if (_SelectArtikelCommand == null)
                {
                    _SelectArtikelCommand = new RelayICommand((object p) =>
                    {
                        // Only a confirmed dialog changes the article, so cancelling keeps the
                        // current filter.
                        var dlg = new ArtikelAuswahl(false, false);
                        if (dlg.ShowDialog() == true)
                            SelectedArtikel = dlg.SelectedItem;
                    });
                }

                return _SelectArtikelCommand;
            }
        }

        private Artikel _SelectedArtikel;
        public Artikel SelectedArtikel
        {
            get
            {
                return _SelectedArtikel;
            }
            set
            {
                _SelectedArtikel = value;
                RaisePropertyChanged(nameof(SelectedArtikel));
                // Items is reset on every set, even when the article is unchanged, which discards
                // rows loaded under the old filter.
                Items = null;
            }
        }

        protected override bool InsertUsesAutoIncrementKey
        {
            get
            {
                return true;
            }
        }

        protected override Zeichnung CreateDummyItem()
        {
            var item = base.CreateDummyItem();

            item.ArtikelID = 1;
            item.Bezeichnung = "bezeichnung";
            return item;
        }

        protected override ItemEditResultWithItemCollection<Zeichnung> CreateNew()
        {
            var editDialog = new ZeichnungErstellenBearbeiten();
            // On cancel, the Try methods remove any file, preview and directory already created
            // for the new drawing before null is returned.
            if (editDialog.ShowDialog() != true)
            {
                editDialog.Zeichnung.TryDeleteFile();
                editDialog.Zeichnung.TryDeletePreviewFile();
                editDialog.Zeichnung.TryDeleteDirectory();
                return null;
            }
            return editDialog.Zeichnung;
        }

        protected override IWhereBuilder GetAdditionalSelectWhere()
        {
            var additionalWhere = new AndWhere { base.GetAdditionalSelectWhere() };
            // With no article selected, only the base condition applies.
            if (SelectedArtikel != null)
                additionalWhere.Add(FieldValueComparer.FromMappableObject<Zeichnung>(nameof(Zeichnung.ArtikelID), Operator.Equal, SelectedArtikel.ID));
            return additionalWhere;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            var select = base.GetBaseSelectCommand();
            select.AddArtikelSelectAndJoin<Zeichnung>(nameof(Zeichnung.ArtikelID), true);
            return select;
        }

        protected override void PostDelete(Zeichnung item, ProgressDialog progress, Dispatcher dispatcher)
        {
            item.TryDeleteFile();
            item.TryDeletePreviewFile();
            item.TryDeleteDirectory();
        }

        protected override void PostUpdate(Zeichnung oldItem, Zeichnung newItem, ProgressDialog progress, Dispatcher dispatcher)
        {
            // Paths are compared so that a file still used by the new version survives. If only
            // the preview changed from a.png to b.png, the old preview is deleted and the main
            // file is kept.
            if (oldItem.AbsoluteFilePath != newItem.AbsoluteFilePath)
                oldItem.TryDeleteFile();
            if (oldItem.AbsolutePreviewFilePath != newItem.AbsolutePreviewFilePath)
                oldItem.TryDeletePreviewFile();

            oldItem.TryDeleteDirectory();
        }

        protected override ItemEditResult UpdateSelectedItem(ref Zeichnung item)
        {
            var editDialog = new ZeichnungErstellenBearbeiten(item);
            return editDialog.ShowDialog() == true;
        }
    }
}
