/*
 * Describes an editable list of MwSt rates backed by MwStSatzListEditViewModel, with Kuerzel, Satz
 * and Bezeichnung columns.
 */
using System.Collections.Generic;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
	internal class MwStSaetzeAuswahlErstellenBearbeitenInfos : ListBearbeitenInfos
	{
		public MwStSaetzeAuswahlErstellenBearbeitenInfos()
            : base(new MwStSatzListEditViewModel())
		{
		}

		/// <summary>
		/// Selection is by Kuerzel, not ID, so the selected value is the rate's Kuerzel shown in
		/// the first column.
		/// </summary>
		public override string SelectedValuePath
		{
			get { return "Kuerzel"; }
		}

		public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
		{
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("contraction"), "Kuerzel");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("rate"), "Satz");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("designation"), "Bezeichnung");
		}
	}
}
