/*
 * Turns the incoming invoice selection into an evaluation. It supplies an
 * EingangsRechnungAuswertungViewModel and shows an EingangsrechnungSumView rather than the
 * calculation sum view.
 */
using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.ViewModel;
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.Metro.Dialogs;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.AuswahlInfo
{
    class EingangsRechnungAuswertungInfo : EingangsRechnungAuswahlInfo, IAuswertungInfos
    {
        public EingangsRechnungAuswertungInfo()
            : base(new EingangsRechnungAuswertungViewModel())
        {            
        }

        public UIElement GetNewResultViewElement()
        {
            return new EingangsrechnungSumView();
        }
    }
}
