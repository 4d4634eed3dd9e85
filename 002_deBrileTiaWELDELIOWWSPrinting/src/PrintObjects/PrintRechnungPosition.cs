/*
 * Invoice line prepared for printing. It adds the article, unit, cost breakdown, the delivery
 * notes behind the line and precomputed totals, and raises change notifications on every set.
 */
using System.Collections.ObjectModel;
using de.BrileTia.Core.Mapper;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public class PrintRechnungPosition : RechnungPosition, IHaveGesamtKosten, IHaveCalculation
    {
        private Artikel _Artikel;
        public Artikel Artikel
        {
            get { return _Artikel; }
            set { _Artikel = value; RaisePropertyChanged(); }
        }

        private GesamtKosten _GesamtKosten;
        public GesamtKosten GesamtKosten
        {
            get { return _GesamtKosten; }
            set { _GesamtKosten = value; RaisePropertyChanged(); }
        }

        private bool _IsTotalCostItem;
        public bool IsTotalCostItem
        {
            get { return _IsTotalCostItem; }
            set { _IsTotalCostItem = value; RaisePropertyChanged(); }
        }
        
        /// <summary>
        /// Unlike the CEOs lists elsewhere, this collection is not created lazily and stays null
        /// until it is assigned.
        /// </summary>
        private ObservableCollection<PrintRechnungLieferscheinPositionPosition> _LieferscheinPositionen;
        public ObservableCollection<PrintRechnungLieferscheinPositionPosition> LieferscheinPositionen
        {
            get { return _LieferscheinPositionen; }
            set { _LieferscheinPositionen = value; RaisePropertyChanged(); }
        }

        private Mengeneinheit _Mengeneinheit;
        public Mengeneinheit Mengeneinheit
        {
            get { return _Mengeneinheit; }
            set { _Mengeneinheit = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Stored value only; neither total is derived from GesamtKosten here. Setting TotalCost
        /// does not update TotalCostMitMwSt, so both must be assigned.
        /// </summary>
        private decimal _TotalCost;
        public decimal TotalCost
        {
            get { return _TotalCost; }
            set { _TotalCost = value; RaisePropertyChanged(); }
        }

        private decimal _TotalCostMitMwSt;
        public decimal TotalCostMitMwSt
        {
            get { return _TotalCostMitMwSt; }
            set { _TotalCostMitMwSt = value; RaisePropertyChanged(); }
        }

    }
}
