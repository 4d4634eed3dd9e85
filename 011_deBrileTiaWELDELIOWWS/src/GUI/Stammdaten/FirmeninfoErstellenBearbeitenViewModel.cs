/*
 * Creates or edits one FirmenInfo record. Item is either a new FirmenInfo or the instance passed
 * in, and every command and list below writes straight into it. Two commands set or clear the
 * default surcharge, always writing ZuschlagID and ZuschlagName together. The country list copies
 * its selection into Item.Land. The field list is built only once Item has a nonzero ID, and
 * FirmenInfoFeldListEditViewModel then loads, creates and edits the fields whose FirmaInfoID
 * equals that ID, each through a FirmenInfoFeldBearbeiten dialog.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI.Dialogs;
using MahApps.Metro.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    class FirmeninfoErstellenBearbeitenViewModel : NotifyBase
    {
        /// <summary>
        /// Built lazily by Felder and stays null while Item.ID is 0.
        /// </summary>
        private FirmenInfoFeldListEditViewModel _Felder;
        private RelayICommand _DefualtZuschlagCommand;

        public ICommand ClearDefualtZuschlagCommand
        {
            get
            {
                // The command can run only while a surcharge is set, and running it clears the ID
                // and the name together so no stale name stays behind.
                if (_DefualtZuschlagCommand == null) _DefualtZuschlagCommand = new RelayICommand(p => Item.ZuschlagID != null, p=> 
                { Item.ZuschlagID = null;
                  Item.ZuschlagName = null;
                });
                return _DefualtZuschlagCommand;
            }
        }

        private RelayICommand _SelectDefualtZuschlagCommand;
        private LandListEditViewModel _Laender;

        public ICommand SelectDefualtZuschlagCommand
        {
            get
            {
                if (_SelectDefualtZuschlagCommand == null) _SelectDefualtZuschlagCommand = new RelayICommand(p => 
                {
                    var auswahl = new KalkulationszuschlagAuswahl();
                    // ShowDialog returns a nullable bool, so only an explicit confirmation changes
                    // Item; cancelling or closing keeps the previous surcharge.
                    if (auswahl.ShowDialog() == true)
                    {
                        Item.ZuschlagID = auswahl.SelectedItem.ID;
                        Item.ZuschlagName = auswahl.SelectedItem.Bezeichnung;
                    }
                });
                return _SelectDefualtZuschlagCommand;
            }
        }

        public FirmenInfo Item { get; }

        public FirmenInfoFeldListEditViewModel Felder
        {
            get
            {
                // For a record with ID 0 this returns null and tries again on the next read. Once
                // built, the list is cached and keeps filtering by the ID Item had at that moment.
                if(_Felder == null && Item.ID != 0)
                {
                     _Felder = new FirmenInfoFeldListEditViewModel(Item);
                }
                return _Felder;
            }
        }

        public LandListEditViewModel Laender
        {
            get
            {
                if (_Laender == null)
                {
                    _Laender = new LandListEditViewModel();
                    _Laender.AddCreateNewEntryEntry();
                    // Subscribed once, when the list is first built, so each selection change is
                    // copied to Item.Land, except the first row selected while the list loads.
                    _Laender.PropertyChanged += _Laender_PropertyChanged;
                }
                return _Laender;
            }
        }

        private void _Laender_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(Laender.SelectedValue) && !Laender.IsLoading)
            {
                Item.Land = Laender.SelectedValue;
            }
        }

        /// <summary>
        /// Starts from a new FirmenInfo; Felder returns null until that object gets a nonzero ID.
        /// </summary>
        public FirmeninfoErstellenBearbeitenViewModel()
        {
            Item = new FirmenInfo();
        }

        /// <summary>
        /// Item holds the caller's object itself, so selections made here change that object
        /// directly.
        /// </summary>
        public FirmeninfoErstellenBearbeitenViewModel(FirmenInfo info)
        {
            Item = info;           
        }
    }



    /// <summary>
    /// List editor for the FirmenInfoFeld rows with long keys that belong to one FirmenInfo, given
    /// as Info.
    /// </summary>
    class FirmenInfoFeldListEditViewModel : ListEditViewModelBase<FirmenInfoFeld, long>
    {
     

        public FirmenInfo Info { get; private set; }

        /// <summary>
        /// Tells the base class that inserted rows receive an auto-increment key.
        /// </summary>
        protected override bool InsertUsesAutoIncrementKey => true;

        public FirmenInfoFeldListEditViewModel(FirmenInfo info)
        {
            Info = info;
        }

        /// <summary>
        /// Leaves Info null, while CreateNew and GetBaseSelectCommand read Info.ID, so Info must be
        /// set first, for example by InitForTesting.
        /// </summary>
        public FirmenInfoFeldListEditViewModel(): this(null)
        {

        }

        /// <summary>
        /// Loads a FirmenInfo through MySqlHandler for command tests and points DummyItem at it,
        /// with VarName "var".
        /// </summary>
        public override void InitForTesting()
        {
            Info = MySqlHandler.SelectSingleForCommandTesting<FirmenInfo>();
            DummyItem.FirmaInfoID = Info.ID;
            DummyItem.VarName = "var";
        }

        protected override Resources.ItemEditResultWithItemCollection<FirmenInfoFeld> CreateNew()
        {
            var dialog = new FirmenInfoFeldBearbeiten();
            // Any result other than true returns null, so nothing is created. FirmaInfoID is set
            // only after confirmation, which ties the new field to this record.
            if(dialog.ShowDialog() != true)
            {
                return null;
            }
            dialog.Feld.FirmaInfoID = Info.ID;
            return dialog.Feld;
        }

        protected override Data.SQL.Builder.SelectBuilder GetBaseSelectCommand()
        {
            var b = base.GetBaseSelectCommand();
            // Adds the FirmaInfoID condition to the base filter with AND. For example, with
            // Info.ID 5 only fields with FirmaInfoID = 5 are selected.
            b.Where = new Data.SQL.Builder.AndWhere
            {
                b.Where,
                Data.SQL.Builder.FieldValueComparer.FromMappableObject<FirmenInfoFeld>(nameof(FirmenInfoFeld.FirmaInfoID), Data.SQL.Builder.Operator.Equal, Info.ID, true)
            };
            return b;
        }

        protected override Resources.ItemEditResult UpdateSelectedItem(ref FirmenInfoFeld item)
        {
            // The dialog edits the item through the ref parameter, and the confirmation bool
            // becomes the ItemEditResult.
            var dialog = new FirmenInfoFeldBearbeiten(ref item);
            return dialog.ShowDialog() == true;
        }
    }
}
