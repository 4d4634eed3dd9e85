/*
 * Describes an editable list of company information records for a create-and-edit dialog. It is
 * backed by FirmeninfoListEditViewModel and selected by ID.
 */
using System.Collections.Generic;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
	internal class FirmenInfoAuswahlErstellenBearbeitenInfos : ListBearbeitenInfos
	{
        public FirmenInfoAuswahlErstellenBearbeitenInfos()
            : base(new FirmeninfoListEditViewModel())
		{
		}

		public override string SelectedValuePath
		{
			get { return "ID"; }
		}

		/// <summary>
		/// Yields name, owner and four address columns, in that order. The address columns bind to
		/// Strasse, Land, PLZ and Ort.
		/// </summary>
		public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
		{
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("name"), "Name");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("owner"), "Besitzer");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("street"), "Strasse");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("country"), "Land");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("postCode"), "PLZ");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("place"), "Ort");
		}
	}
}
