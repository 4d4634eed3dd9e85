/*
 * Bill evaluation: passes RechnungAuswahlInfos built with null and the localized "bills" title to
 * AuswertungBase.
 */
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.UI;
namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen
{
    class Rechnungen : AuswertungBase
    {
        public Rechnungen()
            : base(new RechnungAuswahlInfos(null), AppEx.AppFindString("bills"), true)
        {
        }
    }
}
