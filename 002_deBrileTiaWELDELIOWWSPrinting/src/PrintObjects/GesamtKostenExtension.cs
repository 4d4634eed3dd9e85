using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    /// <summary>
    /// Extension für die über TotalCostItems zusammengefasste Positionen für das LayoutProperty.
    /// </summary>
    public static class GesamtKostenExtension
    {

        /// <summary>
        /// Fügt die übergebenen Elemente zu einem TotalCostItem zusammen und erstellt diese.
        /// </summary>
        /// <typeparam name="T">Der Typ des Items</typeparam>
        /// <param name="items">Die übergebenen Elemente</param>
        public static T ToTotalCoastItem<T>(this IEnumerable<T> items) where T : IHaveGesamtKosten, IHaveCalculation, new()
        {
            // Requires a parameterless constructor (new() constraint), so every type passed here
            // must provide one; the new item carries no position data of its own, only the summed
            // costs.
            T x = new T();

            // The template selector keys on this flag to render the item with the totals template
            // instead of the position template.
            x.IsTotalCostItem = true;

            // The cast works because T is constrained to IHaveCalculation; the sequence is passed
            // on as is, so an empty input still yields a total item whose costs are built from
            // zero elements.
            x.GesamtKosten = new GesamtKosten((IEnumerable<IHaveCalculation>)items);

            return x;
        }
    }
}
