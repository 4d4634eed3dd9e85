/*
 * Incoming-invoice evaluation: hands an EingangsRechnungAuswertungInfo and the localized
 * "incomingInvoices" title to AuswertungBase.
 */
using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.AuswahlInfo;
using de.BrileTia.UI;
namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen
{
    class Eingangsrechnungen : AuswertungBase
    {
        public Eingangsrechnungen()
            : base(new EingangsRechnungAuswertungInfo(), AppEx.AppFindString("incomingInvoices"), true)
        {
        }
    }
}
