/*
 * Turns the delivery note selection into an evaluation. It uses a LieferscheinAuswertungViewModel
 * and shows a KalkulationSumView for the results.
 */
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.AuswahlInfo
{
    class LieferscheinAuswertungInfos : LieferscheinAuswahlInfos, IAuswertungInfos
    {
        public LieferscheinAuswertungInfos()
            : base(new ViewModel.LieferscheinAuswertungViewModel() { })
        {
        }

        public UIElement GetNewResultViewElement()
        {
            return new KalkulationSumView();
        }
    }
}
