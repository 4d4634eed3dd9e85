/*
 * Describes an editable list of Guetepruefung entries backed by GuetepruefungenListEditViewModel.
 * Entries are selected by ID and shown in a single column.
 */
using System.Collections.Generic;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
	internal class GuetepruefungAuswahlErstellenBearbeitenInfos : ListBearbeitenInfos
	{
		public GuetepruefungAuswahlErstellenBearbeitenInfos()
            : base(new GuetepruefungenListEditViewModel())
		{
		}

		public override string SelectedValuePath
		{
			get { return "ID"; }
		}

		public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
		{
			// The single column shows Bezeichnung under the localized shortDesignation header.
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("shortDesignation"), "Bezeichnung");
		}
	}
}
