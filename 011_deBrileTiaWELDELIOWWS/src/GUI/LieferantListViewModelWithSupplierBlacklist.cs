using System.Collections.Generic;
using System.Linq;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Suppliers whose ID is in the given list are left out through a NOT IN on ID; an empty list
    /// leaves every supplier in.
    /// </summary>
    class LieferantListViewModelWithSupplierBlacklist : LieferantListViewModel
    {
        private readonly IEnumerable<long> supplierIDBlacklist;

        public LieferantListViewModelWithSupplierBlacklist(IEnumerable<Objects.LieferantBase> suppliers)
        {
            // ToList takes the IDs once here, so later changes to the source sequence do not alter
            // the filter.
            supplierIDBlacklist = suppliers.Select(i => i.ID).ToList();
        }

        public LieferantListViewModelWithSupplierBlacklist(IEnumerable<long> supplierIDBlacklist)
        {
            // This sequence is kept as given and read each time the select is built.
            this.supplierIDBlacklist = supplierIDBlacklist;
        }

        protected override Data.SQL.Builder.SelectBuilder GetBaseSelectCommand()
        {
            Data.SQL.Builder.SelectBuilder result = base.GetBaseSelectCommand();
            result.GetWhereAsAnd().Add(Data.SQL.Builder.InBuilder<long>.CreateFromMappableObject<Objects.LieferantBase>("ID", supplierIDBlacklist, isNot: true));
            return result;
        }
    }
}
