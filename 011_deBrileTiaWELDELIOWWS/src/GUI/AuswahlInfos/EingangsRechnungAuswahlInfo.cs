/*
 * Describes a selection list of incoming invoices. Three public constructors choose how the
 * EingangsRechnungListViewModel is created: with no scope, for one order, or for one supplier.
 * Each forwards to the protected constructor, which hands the model to the base. GetColumns
 * defines twelve columns and GetNewFilterElement the filter panel.
 */
using System;
using System.Collections.Generic;

using de.BrileTia.Metro.Dialogs;

using System.Windows;
using System.Windows.Data;

using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.GUI.Filter;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI.Converter;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
    class EingangsRechnungAuswahlInfo : Metro.Dialogs.AuswahlInfos
    {
        /// <summary>
        /// No scope: the view model is created without an order or supplier.
        /// </summary>
        public EingangsRechnungAuswahlInfo() : this(new EingangsRechnungListViewModel()) { }
        /// <summary>
        /// Passes the order to the view model, which determines which invoices it shows.
        /// </summary>
        public EingangsRechnungAuswahlInfo(BestellungBase bestellung) : this(new EingangsRechnungListViewModel(bestellung)) { }
        /// <summary>
        /// Same as the order overload, but scoped by a supplier.
        /// </summary>
        public EingangsRechnungAuswahlInfo(LieferantBase lieferant) : this(new EingangsRechnungListViewModel(lieferant)) { }

        /// <summary>
        /// Protected so that subclasses can provide a preconfigured view model.
        /// </summary>
        protected EingangsRechnungAuswahlInfo(EingangsRechnungListViewModel viewModel)
            :base(viewModel)
        { }

        public override string SelectedValuePath { get { return "ID"; } }

        /// <summary>
        /// The three date columns share the nullable-date converter singleton, and the type column
        /// shares the enum converter singleton. Price, Skonto and PayedAmount bind without a
        /// format, so they show each value's default string form.
        /// </summary>
        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
        {
            // The order and the cost centre appear as their IDs, with the cost centre name in a
            // separate column.
            return new AuswahlBaseColumnInfo[]
            {
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("billNumber"), 
                    "Rechnungsnummer"), 
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("billDate"), 
                    new Binding("Date")
                        { 
                            Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance 
                        }),
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("dueOn"), 
                    new Binding("DueOn")
                        {
                            Converter = LSValueConverter< de.BrileTia.UI.Converter.NullableDateTimeToStringConverter>.Instance  
                        }),
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("order"), 
                    "BestellungID"), 
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("supplier"), 
                    "LieferantName"), 
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("type"), 
                    new Binding("Type")
                        {
                            Converter = LSValueConverter< de.BrileTia.UI.Converter.EnumValueToStringConverter>.Instance  
                        }), 
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("invoiceAmount"), 
                    "Price"), 
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("skonto"), 
                    "Skonto"), 
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("payedAmount"), 
                    "PayedAmount"), 
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("payedOn"), 
                    new Binding("PayedOn")
                        {
                            Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance 
                        }), 
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("costCentre"), 
                    "KostenstelleID"), 
                new AuswahlBaseColumnInfo(
                    AppEx.AppFindString("costCentreDesignation"), 
                    "KostenstelleName"), 
            };
        }

        /// <summary>
        /// Creates a fresh EingangsRechnungFilter on each call.
        /// </summary>
        protected override UIElement GetNewFilterElement()
        {
            return new EingangsRechnungFilter();
        }

    }
}
