/*
 * Describes an editable list of Versandart entries backed by VersandartListEditViewModel and
 * selected by ID.
 */
using System.Collections.Generic;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
	internal class VersandartenAuswahlErstellenBearbeitenInfos : ListBearbeitenInfos
	{
		public VersandartenAuswahlErstellenBearbeitenInfos()
            : base(new VersandartListEditViewModel())
		{
		}

		public override string SelectedValuePath
		{
			get { return "ID"; }
		}

		public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
		{
			// Bezeichnung is the only column, shown under the localized designation header.
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("designation"), "Bezeichnung");
		}
	}
}
