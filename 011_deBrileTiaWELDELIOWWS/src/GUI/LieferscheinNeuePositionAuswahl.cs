/*
 * Picks positions for a delivery note. The dialog is titled by the localized
 * "deliveryNotePosition" string, and its list view model is built from the assignment ID and the
 * already existing position IDs.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using System.Collections.Generic;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class LieferscheinNeuePositionAuswahl : AuftragPositionMengeUsedListViewModelAuswahl
    {
        public LieferscheinNeuePositionAuswahl(long auftragID, IEnumerable<long> existing)
            : base(UI.AppEx.CurrentAppEx.FindString("deliveryNotePosition"), new LieferscheinAuftragPositionMengeUsedListViewModel(auftragID, existing))
        {

        }
    }
}
