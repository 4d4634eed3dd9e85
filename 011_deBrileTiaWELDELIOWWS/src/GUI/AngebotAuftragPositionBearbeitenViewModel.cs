/*
 * Edits one quote/order position and lets it take over or drop a supplier offer. The base class
 * holds the position as Item, and the other positions as AllOtherItems. The supplier-request list
 * and both commands are built on first access and then reused. The take-over command reads the
 * list's current selection and Item each time it runs.
 */
using de.BrileTia.Core.UI;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class AngebotAuftragPositionBearbeitenViewModel : ArtikelPositionBearbeitenViewModel<Objects.AngebotAuftragPosition>
    {
        private RelayICommand _ClearUebernommenVonLieferantenAnfrageCommand;
        private LieferantenanfrageListEditViewModel _LieferantenAnfragen;
        private TakeSupplierOfferToPositionCommand _LieferantenAnfrageUebernehmenCommand;

        public AngebotAuftragPositionBearbeitenViewModel(Objects.AngebotAuftragBase parentItem, Objects.AngebotAuftragPosition item, IEnumerable<Objects.AngebotAuftragPosition> allOtherItems) : base(item, allOtherItems)
        {
            this.Parent = parentItem;
        }

        /// <summary>
        /// Passes null for the parent, the position and the other positions.
        /// </summary>
        public AngebotAuftragPositionBearbeitenViewModel() : this(null, null, null)
        {

        }

        public System.Windows.Input.ICommand ClearUebernommenVonLieferantenAnfrageCommand
        {
            get
            {
                // Enabled only while the position records a taken-over supplier request. The link
                // is removed whatever the user answers. Only Yes also clears the calculation, the
                // supplier id and the supplier name.
                if (!(this._ClearUebernommenVonLieferantenAnfrageCommand != null)) this._ClearUebernommenVonLieferantenAnfrageCommand = new RelayICommand(p => this.Item.UebernommenVonLieferantenAnfrage.HasValue, p =>
                  {
                      var result = Metro.Dialogs.MetroMessageBox.Show(UI.AppEx.CurrentAppEx.FindString("removeSupplierOfferTakeQuestion"), UI.AppEx.CurrentAppEx.FindString("remove"), System.Windows.MessageBoxButton.YesNo);
                      this.Item.UebernommenVonLieferantenAnfrage = null;

                      if (result == System.Windows.MessageBoxResult.Yes)
                      {
                          this.Item.Kalkulation.ClearProperties();
                          this.Item.Lieferant = null;
                          this.Item.LieferantName = null;
                      }
                  });

                return this._ClearUebernommenVonLieferantenAnfrageCommand;
            }
        }
        public LieferantenanfrageListEditViewModel LieferantenAnfragen
        {
            get
            {
                // Built from Item and AllOtherItems as they stand on first access; a later change
                // to Item does not rebuild it.
                if (!(this._LieferantenAnfragen != null)) this._LieferantenAnfragen = new LieferantenanfrageListEditViewModel(this.Item, this.AllOtherItems);

                return this._LieferantenAnfragen;
            }
        }
        public System.Windows.Input.ICommand LieferantenAnfrageUebernehmenCommand
        {
            get
            {
                // Uses delegates rather than values, so a selection made after the command is
                // created still counts.
                if (!(this._LieferantenAnfrageUebernehmenCommand != null)) this._LieferantenAnfrageUebernehmenCommand = new TakeSupplierOfferToPositionCommand(() => this.LieferantenAnfragen?.SelectedItem, () => this.Item);

                return this._LieferantenAnfrageUebernehmenCommand;
            }
        }

        public Objects.AngebotAuftragBase Parent { get; }

        protected override Metro.Dialogs.AuswahlDialog<Objects.AngebotAuftragPosition> GetNewSelectDialog(IEnumerable<Objects.AngebotAuftragPosition> items)
        {
            return new AngebotAuftragPositionAuswahl(items, false);
        }

        protected override void SetSupplier(long? id, string name)
        {
            // Id and name are written together so they stay paired.
            this.Item.Lieferant = id;
            this.Item.LieferantName = name;
        }
    }
}
