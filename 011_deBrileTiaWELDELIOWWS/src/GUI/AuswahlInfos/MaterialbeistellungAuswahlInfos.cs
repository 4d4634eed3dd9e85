/*
 * Describes a picker for Materialbeistellung records, with a MaterialbeistellungListViewModel
 * built from an optional id. It shows order, supplier, date and status columns and supplies a
 * MaterialbeistellungAuswahlFilter.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using de.BrileTia.WELDELIO.WWS.GUI.Filter;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Converter;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
	internal class MaterialbeistellungAuswahlInfos : Metro.Dialogs.AuswahlInfos
	{
		/// <summary>
		/// iD may be null. It is handed to the view model as is, and this class does not interpret
		/// it.
		/// </summary>
		public MaterialbeistellungAuswahlInfos(long? iD)
            : base(new MaterialbeistellungListViewModel(iD))
		{
		}

		public override string SelectedValuePath
		{
			get { return "ID"; }
		}

		/// <summary>
		/// This is an iterator, so the headers are looked up again on every enumeration. Datum and
		/// Status use converters, while the other four columns bind plain property names.
		/// </summary>
		public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
		{
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("materialProvisionNumber"), "ID");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("commissionNumber"), "AngebotAuftragNummer");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("supplierNumber"), "LieferantID");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("supplier"), "LieferantName");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("date"), new Binding("Datum") { Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance });
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("status"), new Binding("Status") { Converter = new EnumValueToStringConverter() });
		}

        protected override UIElement GetNewFilterElement()
        {
            return new MaterialbeistellungAuswahlFilter();
        }
    }
}
