/*
 * Describes an editable list of Mengeneinheit entries backed by MengeneinheitListEditViewModel.
 * Entries are selected by ID and shown in one column.
 */
using System.Collections.Generic;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
	internal class MengeneinheitAuswahlErstellenBearbeitenInfos : ListBearbeitenInfos
	{
        public MengeneinheitAuswahlErstellenBearbeitenInfos()
            : base(new MengeneinheitListEditViewModel())
		{
		}

		public override string SelectedValuePath
		{
			get { return "ID"; }
		}

		public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
		{
			// Only Bezeichnung is shown, under the localized designation header.
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("designation"), "Bezeichnung");
		}
	}
}
