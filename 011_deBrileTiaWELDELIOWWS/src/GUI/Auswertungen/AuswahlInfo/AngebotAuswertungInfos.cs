/*
 * Turns the offer selection into an evaluation. It passes an AngebotAuswertungViewModel to the
 * base selection info and shows a KalkulationSumView as the result panel.
 */
using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.ViewModel;
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.Metro.Dialogs;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.AuswahlInfo
{
    class AngebotAuswertungInfos : AngebotAuswahlInfos, IAuswertungInfos
    {
        public AngebotAuswertungInfos()
            : base(new AngebotAuswertungViewModel())
        {
        }

        public UIElement GetNewResultViewElement()
        {
            return new KalkulationSumView();
        }
    }
}
