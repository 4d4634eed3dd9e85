/*
 * Describes an invoice picker whose RechnungListViewModel is built from an optional order
 * argument. It lists invoice, customer, date, payment and status columns and supplies a
 * RehnungAuswahlFilter.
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
	internal class RechnungAuswahlInfos : Metro.Dialogs.AuswahlInfos
	{
		/// <summary>
		/// auftrag may be null and goes unchanged into RechnungListViewModel.
		/// </summary>
		public RechnungAuswahlInfos(long? auftrag)
            : base(new RechnungListViewModel(auftrag))
		{
		}

		public override string SelectedValuePath
		{
			get { return "ID"; }
		}

		/// <summary>
		/// This is an iterator, so headers and converters are created anew on each enumeration.
		/// Dates go through the nullable date converter and Status through an enum converter.
		/// IsTeilrechung goes through a yes/no converter, and the paid amount through the nullable
		/// money converter.
		/// </summary>
		public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
		{
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("billNumber"), "ID");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("commissionNumber"), "AngebotAuftragNummer");
			// The customer number is the invoice's KundeID.
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("customerNumber"), "KundeID");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("customer"), "KundeName");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("date"), new Binding("Datum") { Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance });
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("dueOn"), new Binding("FaelligAm") { Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance });
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("termsOfPayment"), "ZahlungsbedingungKuerzel");
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("status"), new Binding("Status") { Converter = new EnumValueToStringConverter() });
			// IsTeilrechung is a bool, shown as the localized yes or no string instead of True or
			// False.
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("partialBill"), new Binding("IsTeilrechung") { Converter = new BoolToStringConverter { TrueString = AppEx.CurrentAppEx.FindString("yes"), FalseString = AppEx.CurrentAppEx.FindString("no") } });
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("payedOn"), new Binding("BezahltAm") { Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance });
			// GezahlterBetragNetto is formatted by
			// LSValueConverter<NullableMoneyToStringConverter>.Instance, and it is the only money
			// column in this picker.
			yield return new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("payedAmount"), new Binding("GezahlterBetragNetto") { Converter = LSValueConverter<NullableMoneyToStringConverter>.Instance });
		}

        /// <summary>
        /// Each call creates a new RehnungAuswahlFilter instance.
        /// </summary>
        protected override UIElement GetNewFilterElement()
        {
            return new RehnungAuswahlFilter();
        }
    }
}
