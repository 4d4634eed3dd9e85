/*
 * Order and offer list view models each gain a sum view model, exposed both by its typed property
 * and through IHaveCalculationSum. Each builds its CalculationSumResultViewModelArtikelPosition on
 * first read, passing itself as the argument, and keeps that instance for later reads.
 */
using System;
using de.BrileTia.UI;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen
{
    class AuftragAuswertungViewModel : AuftragListViewModel, IHaveCalculationSum
    {
        CalculationSumResultViewModelArtikelPosition<AuftragBase, Int64, AngebotAuftragPositionBase> _SumResults;
        public CalculationSumResultViewModelArtikelPosition<AuftragBase, Int64, AngebotAuftragPositionBase> SumResults
        {
            get
            {
                // Built on the first read and cached, so later reads, including the interface
                // property, return the same object.
                if (_SumResults == null)
                {
                    _SumResults = new CalculationSumResultViewModelArtikelPosition<AuftragBase, Int64, AngebotAuftragPositionBase>(this);
                }
                return _SumResults;
            }
        }
        /// <summary>
        /// Explicit interface member forwarding to the typed property, so callers holding
        /// IHaveCalculationSum share the cached instance.
        /// </summary>
        ICalculationSumResultViewModel IHaveCalculationSum.SumResults { get { return this.SumResults; } }
    }
    class AngebotAuswertungViewModel : AngebotListViewModel, IHaveCalculationSum
    {
        CalculationSumResultViewModelArtikelPosition<AngebotBase, Int64, AngebotAuftragPositionBase> _SumResults;
        public CalculationSumResultViewModelArtikelPosition<AngebotBase, Int64, AngebotAuftragPositionBase> SumResults
        {
            get
            {
                // Same lazy creation as the order variant, typed for AngebotBase.
                if (_SumResults == null)
                {
                    _SumResults = new CalculationSumResultViewModelArtikelPosition<AngebotBase, Int64, AngebotAuftragPositionBase>(this);
                }
                return _SumResults;
            }
        }
        ICalculationSumResultViewModel IHaveCalculationSum.SumResults { get { return this.SumResults; } }
    }
}
