/*
 * Defines an editable Zeichnung list that can be limited to one Artikel. Passing an Artikel
 * preselects it in the view model and suppresses the filter element; passing none supplies
 * ZeichnungAuswahlFilter instead. The columns include a preview image built in code. An extra Open
 * button passes the selected row to ZeichnungHelper.Open.
 */
using de.BrileTia.WELDELIO.WWS.GUI.Filter;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Converter;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos {
    internal class ZeichnungAuswahlErstellenBearbeitenInfos : ListBearbeitenInfos {

        /// <summary>
        /// Delegates with null, which leaves SelectedArtikel unset and turns the filter on.
        /// </summary>
        public ZeichnungAuswahlErstellenBearbeitenInfos() : this(null) { }

        public ZeichnungAuswahlErstellenBearbeitenInfos(Artikel art) : base(new ZeichnungenListEditViewModel() { SelectedArtikel = art }) {
            addFilter = art == null;
        }

        /// <summary>
        /// True only when no Artikel was given; read by GetNewFilterElement.
        /// </summary>
        private readonly bool addFilter;

        /// <summary>
        /// Each read builds a new button with its own command, so callers get fresh instances
        /// rather than a shared one.
        /// </summary>
        public override IEnumerable<Button> AdditionnalControls {
            get {
                return new Button[] {
                    GetOpenButton()
                };
            }
        }

        public override string SelectedValuePath => "ID";

        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns() {

            // Builds the image cell template in code: an Image 80 units wide whose Source binds to
            // the row's PreviewImage. Because the image itself cannot be sorted, the column sorts
            // by AbsolutePreviewFilePath.
            FrameworkElementFactory img = new FrameworkElementFactory(typeof(Image));
            img.SetValue(FrameworkElement.WidthProperty, 80.0);
            img.SetBinding(Image.SourceProperty, new Binding("PreviewImage"));

            return new AuswahlBaseColumnInfo[] {
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("image"), new DataTemplate { VisualTree = img }){
                    SortPropertyName = "AbsolutePreviewFilePath"
                },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("partsIdentification"), Application.Current.FindResource("ZeichnungAuswahlArtikelColCellTemplateArtTKZ") as DataTemplate) {
                    SortPropertyName = "ArtikelTeilekennzeichnung"
                },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("supplyNumber"), Application.Current.FindResource("ZeichnungAuswahlArtikelColCellTemplateArtVnum") as DataTemplate) {
                    SortPropertyName = "ArtikelVersorgungsnumer"
                },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("item"), Application.Current.FindResource("ZeichnungAuswahlArtikelColCellTemplateArtBez") as DataTemplate) {
                    SortPropertyName = "ArtikelBezeichnung"
                },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("designation"), "Bezeichnung"),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("fileLocation"), "Speicherort"),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("date"), new Binding("Datum"){ Converter = LSValueConverter<de.BrileTia.UI.Converter.NullableDateTimeToStringConverter>.Instance })
            };
        }

        /// <summary>
        /// Returns null when an Artikel was given, so no filter element is supplied for a list
        /// fixed to that Artikel.
        /// </summary>
        protected override UIElement GetNewFilterElement() {
            if (!addFilter) return null;
            return new GUI.Filter.ZeichnungAuswahlFilter();
        }

        private Button GetOpenButton() {
            Button btn = new Button();
            // SetResourceReference ties the caption to the open resource, so it follows later
            // changes of that resource.
            btn.SetResourceReference(Button.ContentProperty, "open");
            // The command can execute only while a row is selected; executing casts the selection
            // to Zeichnung, so the view model's items must be Zeichnung objects.
            btn.Command = new Core.UI.RelayICommand(p => ViewModel.SelectedItem != null,
                                                    p => ZeichnungHelper.Open((Zeichnung)ViewModel.SelectedItem));
            return btn;
        }
    }
}
