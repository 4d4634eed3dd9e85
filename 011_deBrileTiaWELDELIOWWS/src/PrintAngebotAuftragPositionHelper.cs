/*
 * Fills print copies of offer/order positions with related records loaded by ID: the article, the
 * unit of measure when the calculation names one, and the VAT data via LoadMwSt. Create copies a
 * position's fields into a new print object and then loads this data.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;

namespace de.BrileTia.WELDELIO.WWS
{
    public static class PrintAngebotAuftragPositionHelper
    {
        public static void LoadPrintData(this PrintAngebotAuftragPosition pos)
        {
            pos.Artikel = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Artikel>(pos.ArtikelID);

            if (pos.Kalkulation?.MengeneinheitID != null)
                pos.Mengeneinheit = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Mengeneinheit>(pos.Kalkulation.MengeneinheitID.Value);

            pos.LoadMwSt();
        }

        public static void LoadPrintData(this IEnumerable<PrintAngebotAuftragPosition> items)
        {
            // Positions load in parallel on separate workers; the call returns only once all of
            // them have finished.
            Parallel.ForEach(items, (position) => position.LoadPrintData());
        }

        internal static PrintAngebotAuftragPosition Create(AngebotAuftragPosition auftragposition)
        {
            var result = new PrintAngebotAuftragPosition();

            result.UpdateWWSProperties(auftragposition);
            result.LoadPrintData();

            return result;
        }
    }
}
