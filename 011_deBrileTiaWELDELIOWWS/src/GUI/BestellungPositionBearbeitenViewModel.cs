/*
 * Edit view model for order positions that adds a lazily created list of VAT rates. When the rates
 * finish loading, it raises a change for Item so that bindings depending on the rates are
 * re-evaluated. Choosing from a select dialog and setting a supplier are not supported for order
 * positions and throw NotSupportedException.
 */
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using System;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    internal class BestellungPositionBearbeitenViewModel : ArtikelPositionBearbeitenViewModel<BestellungPosition>
    {
        public BestellungPositionBearbeitenViewModel(BestellungPosition item, IEnumerable<BestellungPosition> allOtherItems) : base(item, allOtherItems)
        {
        }
        /// <summary>
        /// Passes null both for the edited item and for the other positions.
        /// </summary>
        public BestellungPositionBearbeitenViewModel() : this(null, null)
        {

        }
        private MwStSatzListEditViewModel _MwStSaetze;
        public MwStSatzListEditViewModel MwStSaetze
        {
            get
            {
                if (_MwStSaetze == null)
                {
                    _MwStSaetze = new MwStSatzListEditViewModel();
                    _MwStSaetze.ItemsLoadedEvent += (s, e) => RaisePropertyChanged(nameof(Item));
                }
                return _MwStSaetze;
            }
        }

        protected override AuswahlDialog<BestellungPosition> GetNewSelectDialog(IEnumerable<BestellungPosition> items)
        {
            throw new NotSupportedException();
        }

        protected override void SetSupplier(long? id, string name)
        {
            throw new NotSupportedException();
        }
    }

}
