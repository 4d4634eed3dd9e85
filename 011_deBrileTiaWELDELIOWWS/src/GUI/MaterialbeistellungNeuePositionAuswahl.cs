/*
 * Picks material-provision positions: a localized title plus a list view model built from the
 * assignment ID and existing position IDs.
 */
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class MaterialbeistellungNeuePositionAuswahl : AuftragPositionMengeUsedListViewModelAuswahl
    {
        public MaterialbeistellungNeuePositionAuswahl(long auftragID, IEnumerable<long> existing)
            : base(UI.AppEx.CurrentAppEx.FindString("materialProvisionPosition"), new MaterialbeistellungAuftragPositionMengeUsedListViewModel(auftragID, existing))
        {

        }
    }
}
