/*
 * Edits one invoice position (RechnungPosition) through the shared article-position base, adding
 * the invoice's customer ID and writing the chosen supplier's ID and name onto the position. No
 * item selection dialog is offered for invoice positions.
 */
using System;
using System.Collections.Generic;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Factories;
using de.BrileTia.Core;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class RechnungsPositionBearbeitenViewModel : ArtikelPositionBearbeitenViewModel<RechnungPosition>
    {
        /// <summary>
        /// The parameterless constructor chains with all three arguments null.
        /// </summary>
        public RechnungsPositionBearbeitenViewModel() : this(null, null, null)
        {
        }
        public RechnungsPositionBearbeitenViewModel(RechnungPosition item, System.Collections.Generic.IEnumerable<RechnungPosition> allOtherItems, long? kundeID) : base(item, allOtherItems)
        {
            KundeID = kundeID;
        }

        /// <summary>
        /// The customer ID is set only by the constructor.
        /// </summary>
        public long? KundeID { get; private set; }

        protected override AuswahlDialog<RechnungPosition> GetNewSelectDialog(IEnumerable<RechnungPosition> items)
        {
            // The base class's selection dialog is refused for invoice positions.
            throw new NotSupportedException();
        }

        protected override void SetSupplier(long? id, string name)
        {
            Item.Lieferant = id;
            Item.LieferantName = name;
        }
    }
}
