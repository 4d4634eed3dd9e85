/*
 * Describes a delivery-note picker whose LieferscheinListViewModel is built from an optional order
 * number. It lists note, order, customer and shipping columns and supplies a
 * LieferscheinAuswahlFilter.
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
	internal class LieferscheinAuswahlInfos : Metro.Dialogs.AuswahlInfos
	{
		/// <summary>
		/// auftragnummer may be null and is passed unchanged to the view model. This public
		/// constructor chains to the protected one.
		/// </summary>
		public LieferscheinAuswahlInfos(long? auftragnummer)
            : this(new LieferscheinListViewModel(auftragnummer))
		{
		}

	    /// <summary>
	    /// Lets subclasses supply their own LieferscheinListViewModel while reusing the columns and
	    /// filter defined in this class.
	    /// </summary>
	    protected LieferscheinAuswahlInfos(LieferscheinListViewModel vModel) : base(vModel)
	    {
	    }

		public override string SelectedValuePath
		{
			get { return "ID"; }
		}

		public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
		{
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("deliveryNoteID"), "ID");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("commissionNumber"), "AngebotAuftragNummer");
			// Datum and Status are not plain text, so both go through converters. Datum uses the
			// nullable date converter's Instance, and Status gets a new EnumValueToStringConverter
			// on each enumeration.
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("date"), new Binding("Datum") { Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance });
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("status"), new Binding("Status") { Converter = new EnumValueToStringConverter() });
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("customerNumber"), "KundeID");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("customer"), "KundeName");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("shippingSpecies"), "VersandartBezeichnung");
		}

        protected override UIElement GetNewFilterElement()
        {
            return new LieferscheinAuswahlFilter();
        }
    }
}
