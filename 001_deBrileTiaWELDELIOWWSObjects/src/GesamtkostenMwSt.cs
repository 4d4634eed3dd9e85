/*
 * Extends MwStSatz with a notifying TotalAmount, which GesamtKosten uses to add up the
 * Brutto-minus-Netto amounts of all items sharing one Kuerzel.
 */
#define WWS
#define Landmaschinen

using de.BrileTia.Core;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class GesamtkostenMwSt : MwStSatz
    {
        private Money _TotalAmount;

        public Money TotalAmount
        {
            get { return _TotalAmount; }
            set
            {
                _TotalAmount = value;
                RaisePropertyChanged(nameof(TotalAmount));
            }
        }
    }
}
