/*
 * Defines the stock level selection grid. It supplies a LagerbestandViewModel, four localized
 * columns and a LagerbestandFilter. It does not implement IAuswertungInfos, so it offers no result
 * view.
 */
using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.Filter;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System.Collections.Generic;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.AuswahlInfo
{
    class LagerbestandAuswahlInfo : de.BrileTia.Metro.Dialogs.AuswahlInfos
    {
        /// <summary>
        /// The ids in blackist go unchanged to the view model.
        /// </summary>
        public LagerbestandAuswahlInfo(IEnumerable<long> blackist)
            : base(new LagerbestandViewModel(blackist))
        {
        }

        public override string SelectedValuePath => nameof(Objects.ArtikelLagerbestand.ID);

        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
        {
            // A new array is built on each call. The item column is drawn by a template, so it
            // names Bezeichnung as its sort property. The receipt, issue and stock columns bind
            // directly by property name.
            return new[]
            {
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("item"), Application.Current.FindResource("GuetePruefungAuswahlInfoArtikelColCellTemplate") as DataTemplate) { SortPropertyName = nameof(Objects.ArtikelLagerbestand.Bezeichnung) },
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("goodsReceipt"), nameof(Objects.ArtikelLagerbestand.Wareneingang)),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("goodsIssue"), nameof(Objects.ArtikelLagerbestand.Warenausgang)),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("stock"), nameof(Objects.ArtikelLagerbestand.AktuellerBestand))
            };
        }

        protected override UIElement GetNewFilterElement()
        {
            return new LagerbestandFilter();
        }
    }
}
