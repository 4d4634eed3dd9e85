/*
 * Turns the order selection into an evaluation. It uses an AuftragAuswertungViewModel and shows a
 * KalkulationSumView for the results.
 */
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.AuswahlInfo
{
    class AuftragAuswertungInfos : AuftragAuswahlInfos, IAuswertungInfos
    {
        public AuftragAuswertungInfos()
            : base(new AuftragAuswertungViewModel() { })
        {
        }

        public UIElement GetNewResultViewElement()
        {
            return new KalkulationSumView();
        }
    }
}
