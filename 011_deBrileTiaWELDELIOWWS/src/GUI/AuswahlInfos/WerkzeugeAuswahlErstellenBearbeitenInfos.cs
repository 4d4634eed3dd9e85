/*
 * Defines the columns of an editable Werkzeug list backed by WerkzeugListEditViewModel, selecting
 * rows by ID. The article columns reuse the Zeichnung cell templates from the application
 * resources and set explicit sort properties. The two date columns and the Rechnungsbetrag column
 * pass through converters for nullable dates and nullable decimals.
 */
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Converter;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos {
    internal class WerkzeugeAuswahlErstellenBearbeitenInfos : ListBearbeitenInfos {

        public WerkzeugeAuswahlErstellenBearbeitenInfos() : base(new WerkzeugListEditViewModel()) { }

        public override string SelectedValuePath => "ID";

        /// <summary>
        /// Template columns have no binding path of their own, so each sets SortPropertyName. Datum
        /// and LetztePruefung share the single converter instance from
        /// LSValueConverter&lt;NullableDateTimeToStringConverter&gt;.Instance.
        /// </summary>
        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns() {
            return new AuswahlBaseColumnInfo[] {
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("designation"), "Bezeichnung"),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("partsIdentification"), Application.Current.FindResource("ZeichnungAuswahlArtikelColCellTemplateArtTKZ") as DataTemplate) {
                    SortPropertyName = "ArtikelTeilekennzeichnung"
                },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("supplyNumber"), Application.Current.FindResource("ZeichnungAuswahlArtikelColCellTemplateArtVnum") as DataTemplate) {
                    SortPropertyName = "ArtikelVersorgungsnumer"
                },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("item"), Application.Current.FindResource("ZeichnungAuswahlArtikelColCellTemplateArtBez") as DataTemplate) {
                    SortPropertyName = "ArtikelBezeichnung"
                },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("supplier"), "LieferantName"),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("date"), new Binding("Datum") { Converter = LSValueConverter<de.BrileTia.UI.Converter.NullableDateTimeToStringConverter>.Instance }),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("lastCheck"), new Binding("LetztePruefung") { Converter = LSValueConverter<de.BrileTia.UI.Converter.NullableDateTimeToStringConverter>.Instance }),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("cost"), new Binding("Rechnungsbetrag") { Converter = LSValueConverter<UI.Converter.NullableDecimalToStringConverter>.Instance })
            };
        }
    }
}
