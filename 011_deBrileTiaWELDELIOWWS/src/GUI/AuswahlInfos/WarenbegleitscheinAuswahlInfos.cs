/*
 * Defines the columns of a selection list of Warenbegleitschein rows whose view model is built
 * from one Auftrag, with each row's ID as the selected value. The Auftrag and article columns
 * render through DataTemplates looked up in the application resources. Because those columns have
 * no property path, each names a property to sort by. The remaining columns bind plain property
 * paths.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System.Collections.Generic;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos {
    internal class WarenbegleitscheinAuswahlInfos : Metro.Dialogs.AuswahlInfos {

        public WarenbegleitscheinAuswahlInfos(Auftrag auftrag) : base(new WarenbegleitscheinListViewModel(auftrag)) { }

        public override string SelectedValuePath => "ID";

        /// <summary>
        /// FindResource throws when a key is missing from the application resources, and the as
        /// cast yields null when the resource is not a DataTemplate, so each template key must
        /// exist as a DataTemplate.
        /// </summary>
        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns() {
            return new AuswahlBaseColumnInfo[]
            {
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("internalID"), "ID"),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("commissionNumber"), Application.Current.FindResource("WarenbegleitscheinAuswahlAuftragColCellTemplate") as DataTemplate) {
                    SortPropertyName = "AngebotAuftragNummer"
                },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("partsIdentification"), Application.Current.FindResource("WarenbegleitscheinAuswahlArtikelColCellTemplateArtTKZ") as DataTemplate) {
                    SortPropertyName = "ArtikelTeilekennzeichnung"
                },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("supplyNumber"), Application.Current.FindResource("WarenbegleitscheinAuswahlArtikelColCellTemplateArtVnum") as DataTemplate) {
                    SortPropertyName = "ArtikelVersorgungsnumer"
                },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("item"), Application.Current.FindResource("WarenbegleitscheinAuswahlArtikelColCellTemplateArtBez") as DataTemplate) {
                    SortPropertyName = "ArtikelBezeichnung"
                },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("amount"), "Menge"),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("date"), "Datum"),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("printDate"), "DatumLetzterDruck")
            };
        }
    }
}
