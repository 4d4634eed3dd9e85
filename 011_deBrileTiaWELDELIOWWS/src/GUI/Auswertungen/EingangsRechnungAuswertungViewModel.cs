using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen
{
    /// <summary>
    /// The back-end logic for the EingangsRechnungAuswertung feature. Display an evalutation for <see cref="EingangsRechnung"/>s.
    /// </summary>
    class EingangsRechnungAuswertungViewModel : EingangsRechnungListViewModel
    {
        private Money _PaidAmount;
        private Money _UnpaidAmount;
        private Money _UnpaidAmountWithSkonto;

        /// <summary>
        /// The amount that has been payed in total.
        /// </summary>
        public Money PaidAmount
        {
            get { return _PaidAmount; }
            set
            {
                _PaidAmount = value;
                RaisePropertyChanged(nameof(PaidAmount));
            }
        }

        /// <summary>
        /// The amount that is payable in total without taking the <see cref="EingangsRechnungBase.SkontoZeitraum"/> into account.
        /// </summary>
        public Money UnpaidAmount
        {
            get { return _UnpaidAmount; }
            set
            {
                _UnpaidAmount = value;
                RaisePropertyChanged(nameof(UnpaidAmount));
            }
        }

        /// <summary>
        /// The amount that is payable in total taking the <see cref="EingangsRechnungBase.SkontoZeitraum"/> into account.
        /// </summary>
        public Money UnpaidAmountWithSkonto
        {
            get { return _UnpaidAmountWithSkonto; }
            set
            {
                _UnpaidAmountWithSkonto = value;
                RaisePropertyChanged(nameof(UnpaidAmountWithSkonto));
            }
        }

        /// <summary>
        /// Is called after the items have been loaded into the current instance.
        /// </summary>
        /// <param name="items">The current items.</param>
        protected override void OnLoaded(System.Collections.ObjectModel.ObservableCollection<EingangsRechnung> items)
        {
            base.OnLoaded(items);

            var paidAmount = (Money)0M;
            var unpaidAmount = (Money)0M;
            var unpaidAmountWithSkonto = (Money)0M;

            // An invoice counts as paid as soon as PayedAmount has any value, including zero. Only
            // invoices with no value contribute to the unpaid totals.
            foreach (var item in items)
            {
                if (item.PayedAmount.HasValue)
                {
                    // The amount actually paid is added, not the invoice price. For example, price
                    // 100 and paid 97 adds 97.
                    paidAmount += item.PayedAmount.Value;
                }
                else
                {
                    // Unpaid invoices add both their full price and their discounted price, so the
                    // two unpaid totals cover the same set of invoices.
                    unpaidAmount += item.Price;
                    unpaidAmountWithSkonto += item.PriceWithSkonto;
                }
            }

            // The totals are built in locals and assigned only at the end. Each property therefore
            // raises a single change notification, and an empty list yields zero for all three.
            PaidAmount = paidAmount;
            UnpaidAmount = unpaidAmount;
            UnpaidAmountWithSkonto = unpaidAmountWithSkonto;
        }
    }
}
