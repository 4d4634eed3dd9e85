/*
 * Holds one shared sort order for ArtikelLinks queries, built once in the static constructor:
 * SortIndex ascending, then Oberartikel ascending.
 */
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.Helper
{
    static class ArtikelLinksHelper
    {
        public static IOrderByBuilder DefaultOrderBy { get; }

        static ArtikelLinksHelper()
        {
            // Entry order matters here, because Oberartikel only breaks ties between equal
            // SortIndex values.
            DefaultOrderBy = new OrderByCollecion
            {
                OrderBy.FromMappableObject<ArtikelLinks>(nameof(ArtikelLinks.SortIndex), SortDirection.Ascending),
                OrderBy.FromMappableObject<ArtikelLinks>(nameof(ArtikelLinks.Oberartikel), SortDirection.Ascending),
            };
        }
    }
}
