/*
 * Describes a selection list of offer or order positions. The constructor sorts the given
 * positions by their Position number and wraps them in a list view model. GetColumns supplies the
 * eleven columns shown for each row. Five columns render through named data templates from the
 * application resources and name their own sort property; the rest bind straight to properties of
 * the position or its Kalkulation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

using System.Windows;
using System.Windows.Data;

using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.GUI.Converter;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI.Converter;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
    /// <summary>
    /// The rows are exactly the positions handed to the constructor; this class queries nothing
    /// itself.
    /// </summary>
    class AngebotAuftragPositionAuswahlInfo : Metro.Dialogs.AuswahlInfos
    {
        /// <summary>
        /// OrderBy is a stable sort, so positions with equal Position values keep their input
        /// order; for example 3, 1a, 1b becomes 1a, 1b, 3. A null items argument throws
        /// ArgumentNullException from OrderBy at once, before the base constructor runs.
        /// </summary>
        public AngebotAuftragPositionAuswahlInfo(IEnumerable<AngebotAuftragPosition> items)
            : base(new EnumerableListViewBase<AngebotAuftragPosition, long>(items.OrderBy(i => i.Position)))
        { }

        /// <summary>
        /// The ID property of the chosen row is what the dialog reports as the selected value.
        /// </summary>
        public override string SelectedValuePath { get { return "ID"; } }

        /// <summary>
        /// Builds a fresh array on every call, so the resource lookups and the note column's
        /// converter are repeated each time. FindResource throws if a template key is missing,
        /// while the as-cast yields null if the key holds something other than a DataTemplate.
        /// </summary>
        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
        {
            // Amount uses a plain path. Material, unit cost and total price use StringFormat
            // "{0:F}", a fixed-point number with the culture's default decimals, so 12.5 shows as
            // 12.50 where that default is two.
            return new AuswahlBaseColumnInfo[]
            {
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("position"),
                    Application.Current.FindResource("PositionDisplayDateTemplate") as DataTemplate)
                {
                    // A template column has no binding path of its own, so the sort property is
                    // named here; the position column sorts by SortIndex.
                    SortPropertyName = "SortIndex"
                },
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("partsIdentification"),
                    Application.Current.FindResource("AngebotAuftragPositionAuswahlArtikelColCellTemplateArtTKZ") as DataTemplate)
                {
                    SortPropertyName = "ArtikelTeilekennzeichnung"
                },
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("Versorgungsnummer"),
                    Application.Current.FindResource("AngebotAuftragPositionAuswahlArtikelColCellTemplateArtVnum") as DataTemplate)
                {
                    SortPropertyName = "ArtikelVersorgungsnumer"
                },
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("item"),
                    Application.Current.FindResource("AngebotAuftragPositionAuswahlArtikelColCellTemplateArtBez") as DataTemplate)
                {
                    SortPropertyName = "ArtikelBezeichnung"
                },
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("supplier"),
                    Application.Current.FindResource("AngebotAuftragPositionAuswahlLieferantColCellTemplate") as DataTemplate)
                {
                    SortPropertyName = "Lieferant"
                },
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("qualityControl"),
                    new Binding("GuetePruefung")
                        {
                            Converter = MultilineStringToSingleLineStringConverter.Instance
                        }),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("amount"),
                    "Kalkulation.Menge"),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("material"),
                    new Binding("Kalkulation.CalcRowMaterial.BerechneteKostenProTeil")
                        {
                            StringFormat = "{0:F}"

                        }),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("unitCost"),
                    new Binding("Kalkulation.PriceValue")
                        {
                            StringFormat = "{0:F}"
                        }),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("totalPrice"),
                    new Binding("Kalkulation.FinalPriceTotalNetto")
                        {
                             StringFormat = "{0:F}"
                        }),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("note"),
                    new Binding("Freitext")
                        {
                            Converter = new MultiLineTextToSingleLineTextConverter()
                        }),
            };
        }
    }
}
