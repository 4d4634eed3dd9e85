using System.Windows.Input;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.GUI.ViewModel;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Shared view model of offers and orders: customer, contact person, customer address and the
    /// position list of the loaded item.
    /// </summary>
    abstract class AngebotAuftragErstellenBearbeitenViewModelBase<T, TPositionen, TTextBausteinIn> : ErstellenBearbeitenTextBausteineViewModelBase<T, TTextBausteinIn>
        where T : AngebotAuftragBase, new()
        where TPositionen : AngebotAuftragPositionListEditViewModel<T>
        where TTextBausteinIn : TextbausteinInBase, new()
    {
        private TPositionen _Positionen;
        public TPositionen Positionen
        {
            get => _Positionen;
            private set
            {
                _Positionen = value;
                RaisePropertyChanged();
            }
        }

        private GesamtKosten _GesamtkostenItem;
        /// <summary>
        /// The totals of the loaded positions, computed on the first read after the positions
        /// were loaded, added, changed or deleted; null while they load.
        /// </summary>
        public GesamtKosten GesamtkostenItem => _GesamtkostenItem ?? (Positionen?.Items == null ? null : _GesamtkostenItem = new GesamtKosten(Positionen.Items));

        public abstract bool ItemHasKunde { get; }

        private RelayICommand _ChangeKundeCommand;
        /// <summary>
        /// Executable only with a loaded item; cancelling the selection leaves the customer
        /// unchanged.
        /// </summary>
        public ICommand ChangeKundeCommand => _ChangeKundeCommand ?? (_ChangeKundeCommand = new RelayICommand(p => Item != null, p =>
        {
            var auswahl = new KundeAuswahl();
            if (auswahl.ShowDialog() != true)
                return;

            ChangeKundeCommandSetKundeIDAndName(Item, auswahl.SelectedItem.ID, auswahl.SelectedItem.Name);
        }));

        private RelayICommand _SelectContactPersonCommand;
        public ICommand SelectContactPersonCommand => _SelectContactPersonCommand ?? (_SelectContactPersonCommand = new RelayICommand(p => Item != null && ItemHasKunde, p =>
        {
            // CanExecute requires ItemHasKunde, so GetKundenID is expected to have a value here.
            var kunde = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Kunde>(GetKundenID().Value);
            var auswahl = new AnsprechpartnerAuswahl<Kunde>(kunde);
            if (auswahl.ShowDialog() != true)
                return;

            SelectContactPersonCommandSetContactpersonIDAndName(Item, auswahl.SelectedItem.ID, auswahl.SelectedItem.Bezeichnung);
        }));

        private RelayICommand _RemoveContactPersonCommand;
        /// <summary>
        /// Offered only while a contact person is set; clears both ID and name through the same
        /// setter.
        /// </summary>
        public ICommand RemoveContactPersonCommand => _RemoveContactPersonCommand ?? (_RemoveContactPersonCommand = new RelayICommand(p => Item?.AnsprechpartnerID != null, p =>
        {
            SelectContactPersonCommandSetContactpersonIDAndName(Item, null, null);
        }));

        private TakeAdresseFromKundeCommand _TakeAdressFromKundeCommand;
        /// <summary>
        /// The customer ID is read when the command runs, not when it is created.
        /// </summary>
        public ICommand TakeAdressFromKundeCommand => _TakeAdressFromKundeCommand ?? (_TakeAdressFromKundeCommand = new TakeAdresseFromKundeCommand(p => Item != null && ItemHasKunde, () => TakeAdressFromKundeGetKundeID().Value, () => Item));

        protected abstract void ChangeKundeCommandSetKundeIDAndName(T item, long id, string name);

        protected abstract long? GetKundenID();

        protected abstract TPositionen GetPositionViewModel(T item);

        protected abstract void SelectContactPersonCommandSetContactpersonIDAndName(T item, long? iD, string bezeichnung);

        protected abstract long? TakeAdressFromKundeGetKundeID();

        /// <summary>
        /// The position list is rebuilt for every loaded item, and the totals follow its changes.
        /// </summary>
        protected override void PostLoad(T item)
        {
            base.PostLoad(item);
            Positionen = GetPositionViewModel(item);
            // Each newly built list view model gets its own subscriptions.
            Positionen.ItemsLoadedEvent += Positionen_Changed;
            Positionen.ItemAddedEvent += Positionen_Changed;
            Positionen.ItemChangedEvent += Positionen_Changed;
            // Clears the totals at once so bindings re-read them for the new positions.
            Positionen_Changed(this, null);
        }

        protected override void PreLoad()
        {
            base.PreLoad();
            // Cleared before loading, so the totals read null until PostLoad runs.
            Positionen = null;
            Positionen_Changed(this, null);
        }

        private void Positionen_Changed(object sender, object e)
        {
            // Only invalidates; the totals are recomputed on the next read of GesamtkostenItem.
            _GesamtkostenItem = null;
            RaisePropertyChanged(nameof(GesamtkostenItem));
        }
    }
}
