/*
 * Extends the delivery note list with a sum view model, created on first access with the list
 * itself as argument and exposed through IHaveCalculationSum.
 */
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.ViewModel {
    class LieferscheinAuswertungViewModel : LieferscheinListViewModel, IHaveCalculationSum {
        private LieferscheinCalculationSumResultViewModel _SumResults;
        public LieferscheinCalculationSumResultViewModel SumResults { 
            get {
                if (_SumResults == null) _SumResults = new LieferscheinCalculationSumResultViewModel(this);
                return _SumResults;
            } 
        }
        ICalculationSumResultViewModel IHaveCalculationSum.SumResults { get { return SumResults; } }
    }
}
