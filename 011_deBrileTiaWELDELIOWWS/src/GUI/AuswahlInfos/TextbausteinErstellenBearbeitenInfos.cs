/*
 * Describes an editable list of Textbaustein entries backed by TextbausteinListEditViewModel,
 * shown with one designation column.
 */
using System.Collections.Generic;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
	internal class TextbausteinErstellenBearbeitenInfos : ListBearbeitenInfos
	{
        /// <summary>
        /// The id blacklist is passed unchanged to the view model. Unlike the article picker, it is
        /// not converted to a set here first.
        /// </summary>
        public TextbausteinErstellenBearbeitenInfos(IEnumerable<long> blacklist)
            : base(new TextbausteinListEditViewModel(blacklist))
		{
		}

		public override string SelectedValuePath
		{
			get { return "ID"; }
		}

		public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
		{
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("designation"), "Bezeichnung");
		}
	}
}
