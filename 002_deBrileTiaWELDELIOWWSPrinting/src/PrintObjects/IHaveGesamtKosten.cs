/*
 * Extends the calculation contract with a total-costs object and a flag marking a totals item.
 */
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public interface IHaveGesamtKosten : IHaveCalculation
    {
        GesamtKosten GesamtKosten {
            get;
            set;
        }

        bool IsTotalCostItem {
            get;
            set;
        }
    }
}
