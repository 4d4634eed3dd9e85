/*
 * Chooses the DataTemplate for each printed row.
 */
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;

namespace de.BrileTia.WELDELIO.WWS.Printing
{
    public sealed class WeldelioPositionOrGesamtkostenPresenterDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate GesamtkostenTemplate { get; set; }
        public DataTemplate PositionTemplate { get; set; }

        /// <summary>
        /// Items built by ToTotalCoastItem have IsTotalCostItem set and get GesamtkostenTemplate;
        /// every other item, including null or one without IHaveGesamtKosten, gets
        /// PositionTemplate.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is IHaveGesamtKosten && (item as IHaveGesamtKosten).IsTotalCostItem)
            {
                return GesamtkostenTemplate;
            }
            return PositionTemplate;
        }
    }
}
