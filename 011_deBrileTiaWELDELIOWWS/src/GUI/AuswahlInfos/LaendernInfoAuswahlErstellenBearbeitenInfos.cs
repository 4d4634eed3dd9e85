/*
 * Describes an editable country list backed by LandListEditViewModel, showing Kuerzel and Name
 * columns.
 */
using System.Collections.Generic;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
	internal class LaendernInfoAuswahlErstellenBearbeitenInfos : ListBearbeitenInfos
	{
		public LaendernInfoAuswahlErstellenBearbeitenInfos()
            : base(new LandListEditViewModel())
		{
		}

		/// <summary>
		/// Selection uses Kuerzel rather than ID, so the selected value is the same Kuerzel that is
		/// shown in the first column.
		/// </summary>
		public override string SelectedValuePath
		{
			get { return "Kuerzel"; }
		}

		public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
		{
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("contraction"), "Kuerzel");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("name"), "Name");
		}
	}
}
