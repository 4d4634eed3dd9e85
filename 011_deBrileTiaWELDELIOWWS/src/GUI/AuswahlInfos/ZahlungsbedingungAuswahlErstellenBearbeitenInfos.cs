/*
 * Defines the columns of an editable Zahlungsbedingung list; the selected value is the Kuerzel
 * rather than an ID, so callers receive the short code of the chosen row.
 */
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System.Collections.Generic;
using System.Windows.Data;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos {
    internal class ZahlungsbedingungAuswahlErstellenBearbeitenInfos : ListBearbeitenInfos {

        public ZahlungsbedingungAuswahlErstellenBearbeitenInfos() : base(new ZahlungsbedingungListEditViewModel()) { }

        public override string SelectedValuePath => "Kuerzel";

        /// <summary>
        /// Skonto is the only formatted column: StringFormat F2 shows two decimals, so 2 displays
        /// as 2.00, with the separator set by the culture.
        /// </summary>
        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns() {
            return new AuswahlBaseColumnInfo[] {
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("contraction"), "Kuerzel"),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("designation"), "Bezeichnung"),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("dueInDays"), "Tage"),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("cashDiscountPercent"), new Binding("Skonto") { StringFormat="F2"}),
                new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("cashDiscountDueInDays"), "TageSkonto")
            };
        }
    }
}
