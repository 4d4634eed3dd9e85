/*
 * Describes a purchase-order picker. BestellungListViewModel builds the list from an optional
 * order id and an optional whitelist. One of the columns is drawn by a template rather than a
 * property binding.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using de.BrileTia.WELDELIO.WWS.GUI.Filter;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Converter;
using JetBrains.Annotations;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
	internal class BestellungAuswahlInfos : Metro.Dialogs.AuswahlInfos
	{

		/// <summary>
		/// Both arguments go to the view model unchanged. auftragID may be null, and whiteList is
		/// marked CanBeNull.
		/// </summary>
		public BestellungAuswahlInfos(long? auftragID, [CanBeNull]List<long> whiteList)
            : base(new BestellungListViewModel(auftragID, whiteList))
		{
		}

		public override string SelectedValuePath
		{
			get { return "ID"; }
		}

		public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
		{
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("orderNumber"), "ID");
			// The assignment cell is drawn by a DataTemplate from application resources, which
			// carries no property path. SortPropertyName therefore names AuftragID for sorting.
			// FindResource throws when the key is missing, and the as cast yields null if the
			// resource is not a DataTemplate.
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("assignment"), Application.Current.FindResource("BestellungnAuswahlDataTemplatesAuftragColCellTemplate") as DataTemplate) { SortPropertyName = "AuftragID" };
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("orderDate"), new Binding("Datum") { Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance });
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("supplierNumber"), "LieferantID");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("supplier"), "LieferantName");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("status"), new Binding("Status") { Converter = new EnumValueToStringConverter() });
		}

        protected override UIElement GetNewFilterElement()
        {
            return new BestellungAuswahlFilter();
        }
    }
}
