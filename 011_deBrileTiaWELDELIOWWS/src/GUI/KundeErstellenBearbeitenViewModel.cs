/*
 * Provides the create/edit screen logic for a Kunde, on top of the shared person editing base. The
 * two list models, for MwSt rates and Zahlungsbedingungen, are created lazily. When a new entry is
 * added in either list, its Kuerzel is written straight into the Kunde being edited. Picking a
 * record by search text goes through the KundeAuswahl dialog.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.UI.Dialogs;
using MappableObject = de.BrileTia.Core.Mapper.MappableObject;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class KundeErstellenBearbeitenViewModel : PersonErstellenBearbeitenViewModel<Kunde>
    {
        #region Fields

        private MwStSatzListEditViewModel _MwSt;
        private ZahlungsbedingungListEditViewModel _Zahlungsbedingung;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Created on first access, so the ItemAddedEvent subscription is attached exactly once for
        /// the life of this view model.
        /// </summary>
        public MwStSatzListEditViewModel MwSt
        {
            get
            {
                if (_MwSt == null)
                {
                    _MwSt = new MwStSatzListEditViewModel();
                    // AddCreateNewEntryEntry runs before the handler is attached, so no
                    // ItemAddedEvent raised by that call reaches MwSt_ItemAdded.
                    _MwSt.AddCreateNewEntryEntry();
                    _MwSt.ItemAddedEvent += MwSt_ItemAdded;
                }
                return _MwSt;
            }
        }

        public ZahlungsbedingungListEditViewModel Zahlungsbedingung
        {
            get
            {
                if (_Zahlungsbedingung == null)
                {
                    _Zahlungsbedingung = new ZahlungsbedingungListEditViewModel();
                    _Zahlungsbedingung.AddCreateNewEntryEntry();
                    _Zahlungsbedingung.ItemAddedEvent += Zahlungsbedingung_ItemAdded;
                }
                return _Zahlungsbedingung;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Opens the selection dialog prefilled with the search text and returns the chosen ID, or
        /// null when the dialog is cancelled or closed.
        /// </summary>
        protected override long? SelectItemInAuswahlDialog(string searchText)
        {
            KundeAuswahl kundeAuswahl = new KundeAuswahl();
            kundeAuswahl.AuswahlInfos.ViewModel.SearchText = searchText;
            if (kundeAuswahl.ShowDialog() == true)
            {
                return kundeAuswahl.SelectedItem.ID;
            }
            return null;
        }

        #endregion Methods

        #region Eventhandling

        /// <summary>
        /// Does nothing when no Kunde is loaded, because Item can be null here.
        /// </summary>
        private void MwSt_ItemAdded(object sender, MwStSatz e)
        {
            if (Item != null)
            {
                Item.MwStKuerzel = e.Kuerzel;
            }
        }

        private void Zahlungsbedingung_ItemAdded(object sender, ZahlungsBedingung e)
        {
            if (Item != null)
            {
                Item.ZahlungsBedingung = e.Kuerzel;
            }
        }

        #endregion Eventhandling
    }
}
