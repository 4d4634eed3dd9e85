/*
 * Defines the selection grid for open quality checks. It supplies an
 * OffeneGuetepruefungenViewModel and its filter control to the base. It also lists eleven
 * localized columns that cover order, position, article, check status, supplier and note. Most
 * cells are DataTemplates looked up from the application resources. Each of those template columns
 * names the row property to sort by, because the template itself binds no single path.
 */
using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen;
using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.Filter;
using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.ViewModel;
using de.BrileTia.WELDELIO.WWS.GUI.Converter;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Converter;
using System;
using System.Collections.Generic;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.AuswahlInfo
{
    class OffeneGuetepruefungenAuswahlInfo : de.BrileTia.Metro.Dialogs.AuswahlInfos
    {
        public OffeneGuetepruefungenAuswahlInfo()
            : base(new OffeneGuetepruefungenViewModel())
        { }

        /// <summary>
        /// The row's ID property is used as the selected value.
        /// </summary>
        public override string SelectedValuePath => nameof(OffeneGuetepruefungenItem.ID);

        /// <summary>
        /// A new array is built on each call, so column infos are not shared between grids.
        /// </summary>
        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
        {
            // Application.FindResource throws for an unknown key, so every template key here must
            // exist in the application resources. The position column sorts by SortIndex rather
            // than by the displayed text.
            return new[]
            {
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("assignment"), Application.Current.FindResource("OffeneGuetepruefungenAuswahlAuftragColCellTemplate") as DataTemplate) { SortPropertyName = nameof(OffeneGuetepruefungenItem.AuftragID) },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("position"), Application.Current.FindResource("PositionDisplayDateTemplate") as DataTemplate) { SortPropertyName = nameof(OffeneGuetepruefungenItem.SortIndex) },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("partsIdentification"), Application.Current.FindResource("OffeneGuetepruefungenAuswahlArtikelColCellTemplateArtTKZ") as DataTemplate) { SortPropertyName = nameof(OffeneGuetepruefungenItem.ArtikelTeilekennzeichnung) },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("Versorgungsnummer"), Application.Current.FindResource("OffeneGuetepruefungenAuswahlArtikelColCellTemplateArtVnum") as DataTemplate) { SortPropertyName = nameof(OffeneGuetepruefungenItem.ArtikelVersorgungsnumer) },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("item"), Application.Current.FindResource("OffeneGuetepruefungenAuswahlArtikelColCellTemplateArtBez") as DataTemplate) { SortPropertyName = nameof(OffeneGuetepruefungenItem.ArtikelBezeichnung) },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("qualityControl"), Application.Current.FindResource("OffeneGuetepruefungenAuswahlGuetepruefungColCellTemplate") as DataTemplate) { SortPropertyName = nameof(OffeneGuetepruefungenItem.GuetePruefung) },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("checkOn"), new System.Windows.Data.Binding(nameof(OffeneGuetepruefungenItem.GuetePruefungAm)) { Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance }),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("checked"), Application.Current.FindResource("OffeneGuetepruefungenAuswahlGueteGeprueftColCellTemplate") as DataTemplate) { SortPropertyName = nameof(OffeneGuetepruefungenItem.GueteGeprueft) },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("checkedOn"), Application.Current.FindResource("OffeneGuetepruefungenAuswahlGueteGeprueftAmColCellTemplate") as DataTemplate) { SortPropertyName = nameof(OffeneGuetepruefungenItem.GueteGeprueftAm) },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("supplier"), Application.Current.FindResource("OffeneGuetepruefungenAuswahlLieferantColCellTemplate") as DataTemplate) { SortPropertyName = nameof(OffeneGuetepruefungenItem.LieferantName) },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("note"),new System.Windows.Data.Binding(nameof(OffeneGuetepruefungenItem.Freitext)) { Converter = new MultiLineTextToSingleLineTextConverter() }),

            };
        }

        /// <summary>
        /// Every call returns a new OffeneGuetepruefungenFilter control.
        /// </summary>
        protected override UIElement GetNewFilterElement()
        {
            return new OffeneGuetepruefungenFilter();
        }
    }
}
