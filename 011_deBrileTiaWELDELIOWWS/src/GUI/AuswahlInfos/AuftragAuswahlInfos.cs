/*
 * Describes an order picker for a selection dialog. The public constructor creates a new
 * AuftragListViewModel and forwards it to a protected constructor, which hands it to the base
 * class. Derived types can call that protected constructor with their own view model. GetColumns
 * builds a fixed array of order columns and passes it through AddPositionCountColumns.
 * GetNewFilterElement supplies an AuftragAuswahlFilter.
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
	/// <summary>
	/// SelectedValuePath, GetColumns and GetNewFilterElement are the overrides this class adds on
	/// top of Metro.Dialogs.AuswahlInfos. The list itself comes from the view model passed to the
	/// base.
	/// </summary>
	internal class AuftragAuswahlInfos : Metro.Dialogs.AuswahlInfos
	{
        /// <summary>
        /// This is the default entry point, and each call creates a new AuftragListViewModel
        /// instead of reusing one.
        /// </summary>
        public AuftragAuswahlInfos() : this(new AuftragListViewModel())
		{
		}

	    /// <summary>
	    /// This constructor is protected, so only this class and subclasses can inject the view
	    /// model. A subclass can pass a differently configured AuftragListViewModel and keep the
	    /// columns and filter defined here.
	    /// </summary>
	    protected AuftragAuswahlInfos(AuftragListViewModel viewModel) 
            : base(viewModel)
	    {
	    }

		/// <summary>
		/// The selected value is read from the row's ID property, which has no column of its own in
		/// this picker. The visible order number comes from AngebotAuftragNummer instead.
		/// </summary>
		public override string SelectedValuePath
		{
			get { return "ID"; }
		}

		/// <summary>
		/// Unlike the iterator-based pickers, this method builds its whole array eagerly. Every
		/// FindString lookup and converter creation therefore happens as soon as it is called, not
		/// when the result is enumerated.
		/// </summary>
		public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
		{
            // Each column pairs a localized header with either a plain property name or a Binding.
            // The four date properties (Datum, FaelligAm, FirstDeliveryExpectedOn and
            // LastDeliveryExpectedOn) all use
            // LSValueConverter<NullableDateTimeToStringConverter>.Instance. Status and Type each
            // get their own new EnumValueToStringConverter. The columns are passed on in array
            // order.
            IEnumerable<AuswahlBaseColumnInfo> columns = new AuswahlBaseColumnInfo[]
                                                         {
                                                             new AuswahlBaseColumnInfo(
                                                                 AppEx.CurrentAppEx.FindString("commissionNumber"),
                                                                 "AngebotAuftragNummer"),
                                                             new AuswahlBaseColumnInfo(
                                                                 AppEx.CurrentAppEx.FindString("customerNumber"),
                                                                 "KundeID"),
                                                             new AuswahlBaseColumnInfo(
                                                                 AppEx.CurrentAppEx.FindString("customer"), "KundeName"),
                                                             new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("date"),
                                                                                       new Binding("Datum")
                                                                                       {
                                                                                           Converter =
                                                                                               LSValueConverter
                                                                                               <NullableDateTimeToStringConverter>
                                                                                               .Instance
                                                                                       }),
                                                             new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("dueOn"),
                                                                                       new Binding("FaelligAm")
                                                                                       {
                                                                                           Converter =
                                                                                               LSValueConverter
                                                                                               <NullableDateTimeToStringConverter>
                                                                                               .Instance
                                                                                       }),
                                                             new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("status"),
                                                                                       new Binding("Status")
                                                                                       {
                                                                                           Converter =
                                                                                               new EnumValueToStringConverter
                                                                                               ()
                                                                                       }),
                                                             new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("type"),
                                                                                       new Binding("Type")
                                                                                       {
                                                                                           Converter =
                                                                                               new EnumValueToStringConverter
                                                                                               ()
                                                                                       }),
                                                			new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("firstDeliveryExpectedOn"),
                                                                                       new Binding("FirstDeliveryExpectedOn")
                                                                                       {
                                                                                           Converter =
                                                                                               LSValueConverter
                                                                                               <NullableDateTimeToStringConverter>
                                                                                               .Instance
                                                                                       }),
                                                            new AuswahlBaseColumnInfo(AppEx.CurrentAppEx.FindString("lastDeliveryExpectedOn"),
                                                                                       new Binding("LastDeliveryExpectedOn")
                                                                                       {
                                                                                           Converter =
                                                                                               LSValueConverter
                                                                                               <NullableDateTimeToStringConverter>
                                                                                               .Instance
                                                                                       }),
                                                         };
            // The fixed columns go through the AddPositionCountColumns extension, and callers
            // receive its result rather than the array. Any columns it contributes, and the order
            // of the combined sequence, are therefore decided by that extension, not here.
            return columns.AddPositionCountColumns();
		}

        /// <summary>
        /// Each call returns a new AuftragAuswahlFilter, so one filter element is never shared
        /// between calls.
        /// </summary>
        protected override UIElement GetNewFilterElement()
        {
            return new AuftragAuswahlFilter();
        }
    }
}
