/*
 * Describes a picker for LieferantenFachgebiet entries, selected by ID and shown in one
 * designation column.
 */
using System.Collections.Generic;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
	internal class LieferantenfachgebietAuswahlInfos : Metro.Dialogs.AuswahlInfos
	{
		/// <summary>
		/// The blacklist of LieferantenFachgebiet objects goes straight to
		/// LieferantFachgebietListViewModel. Nothing is filtered, copied or null-checked here.
		/// </summary>
		public LieferantenfachgebietAuswahlInfos(IEnumerable<LieferantenFachgebiet> blacklist) 
            :base(new LieferantFachgebietListViewModel(blacklist))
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
