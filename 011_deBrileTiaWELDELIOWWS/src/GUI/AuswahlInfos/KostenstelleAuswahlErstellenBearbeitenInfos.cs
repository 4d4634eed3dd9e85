/*
 * Describes an editable list of cost centres. It derives from ListBearbeitenInfos, backs the list
 * with a new KostenstelleListEditViewModel, and shows each cost centre's ID as its number beside
 * its designation.
 */
using System.Collections.Generic;

using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
    class KostenstelleAuswahlErstellenBearbeitenInfos :ListBearbeitenInfos
    {
        public KostenstelleAuswahlErstellenBearbeitenInfos() :base(new KostenstelleListEditViewModel())
        { }


        /// <summary>
        /// The ID shown in the number column is also the selected value.
        /// </summary>
        public override string SelectedValuePath { get { return "ID"; } }

        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
        {
            return new AuswahlBaseColumnInfo[]
            {
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("number"),
                    "ID"),
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("designation"),
                    "Bezeichnung")
            };
        }



    }
}
