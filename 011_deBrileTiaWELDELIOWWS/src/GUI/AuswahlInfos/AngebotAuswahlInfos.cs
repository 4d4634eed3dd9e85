/*
 * Describes the selection list for offers and orders. The default constructor creates its own
 * AngebotListViewModel as the data source, GetColumns lists the visible columns, and
 * GetNewFilterElement supplies the filter panel. The column array is passed through
 * AddPositionCountColumns, so callers receive that method's result rather than only the eleven
 * columns declared here.
 */
using System;
using System.Collections.Generic;

using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

using System.Windows;
using System.Windows.Data;

using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.GUI.Converter;
using de.BrileTia.UI.Converter;
using de.BrileTia.WELDELIO.WWS.GUI.Filter;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos
{
    class AngebotAuswahlInfos : Metro.Dialogs.AuswahlInfos
    {
        /// <summary>
        /// Each instance gets its own newly created view model.
        /// </summary>
        public AngebotAuswahlInfos() : this(new AngebotListViewModel())
        { }
        /// <summary>
        /// Protected so that a derived selection can pass a prepared AngebotListViewModel instead
        /// of the default one.
        /// </summary>
        protected AngebotAuswahlInfos(AngebotListViewModel viewModel)
            : base(viewModel)
        { }

        /// <summary>
        /// The selection reports the ID property of the chosen offer.
        /// </summary>
        public override string SelectedValuePath { get { return "ID"; } }

        /// <summary>
        /// The four date columns share the singleton nullable-date converter. The status and type
        /// columns each get a new EnumValueToStringConverter on every call.
        /// </summary>
        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
        {
            // The customer number column shows the raw KundeID, and supplierRequestCount shows the
            // stored count; both are unformatted.
            return new AuswahlBaseColumnInfo[]
            {
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("commissionNumber"),
                    "AngebotAuftragNummer"),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("inquiryNumber"),
                    "AnfrageNummer"),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("customerNumber"),
                    "KundeID"),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("customer"),
                    "KundenName"),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("status"),
                    new Binding("Status")
                        {
                            Converter = new EnumValueToStringConverter()
                        }),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("type"),
                    new Binding("Type")
                        {
                            Converter = new EnumValueToStringConverter()
                        }),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("requestDate"),
                    new Binding("AnfrageDatum") 
                        {
                            Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance
                        }),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("dateOfEntry"),
                    new Binding("ErfassungsDatum")
                        {
                            Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance
                        }),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("validUntill"),
                    new Binding("GueltigBis")
                        {
                            Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance
                        }),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("dueOn"),
                    new Binding("FaelligAm")
                        {
                            Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance
                        }),
                new AuswahlBaseColumnInfo(
                    AppEx.CurrentAppEx.FindString("supplierRequestCount"),
                    "LieferantenAnfragenAnzahl")
            }.AddPositionCountColumns();
        }


        /// <summary>
        /// Returns a new AngebotAuswahlFilterControl on every call; nothing is cached here.
        /// </summary>
        protected override UIElement GetNewFilterElement()
        {
            return new AngebotAuswahlFilterControl();
        }

    }
}
