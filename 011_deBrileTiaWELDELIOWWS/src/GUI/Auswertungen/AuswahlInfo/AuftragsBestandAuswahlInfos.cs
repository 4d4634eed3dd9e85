/*
 * Defines the selection grid for the order backlog evaluation. The AuftragsBestandViewModel passed
 * to the base supplies the rows. GetColumns maps each row property to a localized column header,
 * and the filter and result panels come from the two factory methods. Rows are identified by their
 * ID. Most cells bind to a property path, some nested under Kalkulation. The position cell uses a
 * DataTemplate from the application resources instead.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.Filter;
using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.ViewModel;
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.WELDELIO.WWS.GUI.Converter;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Converter;
using R = de.BrileTia.WELDELIO.WWS.AppStrings;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Windows;
using System.Windows.Data;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.AuswahlInfo
{
    class AuftragsBestandAuswahlInfos : de.BrileTia.Metro.Dialogs.AuswahlInfos, IAuswertungInfos
    {
        public AuftragsBestandAuswahlInfos()
            : base(new ViewModel.AuftragsBestandViewModel())
        {
        }

        /// <summary>
        /// The selected value is read from each row's ID property.
        /// </summary>
        public override string SelectedValuePath => nameof(AuftragsBestandItem.ID);

        /// <summary>
        /// The columns are produced lazily, in this order, every time the sequence is enumerated.
        /// </summary>
        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
        {
            // A plain string column binds by property path, and the path is used exactly as
            // written.
            yield return new AuswahlBaseColumnInfo(AppEx.AppFindString(nameof(R.commissionNumber)), "Kommissiosnnummer");
            // FindResource throws if the key is missing. The "as" cast yields null if the resource
            // is not a DataTemplate.
            yield return new AuswahlBaseColumnInfo(AppEx.AppFindString(nameof(R.position)), Application.Current.FindResource("AuftragsBestandAuswertungPositionDataTemplates") as DataTemplate);
            // Nullable dates and enum values are shown as text through shared converter instances.
            yield return new AuswahlBaseColumnInfo(AppEx.AppFindString(nameof(R.date)), new Binding(nameof(AuftragsBestandItem.AuftragDatum)) { Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance });
            yield return new AuswahlBaseColumnInfo(AppEx.AppFindString(nameof(R.status)), new Binding(nameof(AuftragsBestandItem.StatusAuftrag)) { Converter = LSValueConverter<EnumValueToStringConverter>.Instance } );
            yield return new AuswahlBaseColumnInfo(AppEx.AppFindString(nameof(R.statusPosition)), new Binding(nameof(AuftragsBestandItem.Produktionsstatus)) { Converter = LSValueConverter<EnumValueToStringConverter>.Instance } );
            yield return new AuswahlBaseColumnInfo(AppEx.AppFindString(nameof(R.partsIdentification)), "ArtikelTeilekennzeichnung");
            yield return new AuswahlBaseColumnInfo(AppEx.AppFindString(nameof(R.articleDesignation)), "ArtikelBezeichnung");
            // These paths go through the row's Kalkulation object, so they show the calculation's
            // quantity and unit.
            yield return new AuswahlBaseColumnInfo(AppEx.AppFindString(nameof(R.amount)), "Kalkulation.Menge");
            yield return new AuswahlBaseColumnInfo(AppEx.AppFindString(nameof(R.unitType)), "Kalkulation.MengeneinheitBezeichnung");
            yield return new AuswahlBaseColumnInfo(AppEx.AppFindString(nameof(R.deliveredAmount)), "GelieferteMenge");
            // The path is built from nameof parts, so here it is
            // "Kalkulation.RetailPricePerUnitNetto". Money values are formatted by the nullable
            // money converter.
            yield return new AuswahlBaseColumnInfo(AppEx.AppFindString(nameof(R.unitCostNet)), new Binding(nameof(AuftragsBestandItem.Kalkulation) + "." + nameof(Calculation.RetailPricePerUnitNetto)) { Converter = LSValueConverter<NullableMoneyToStringConverter>.Instance });
            yield return new AuswahlBaseColumnInfo(AppEx.AppFindString(nameof(R.excpectedDateOfDelivery)), new Binding(nameof(AuftragsBestandItem.ExcpectedDateOfDelivery)) { Converter = LSValueConverter<NullableDateTimeToStringConverter>.Instance });
            yield return new AuswahlBaseColumnInfo(AppEx.AppFindString(nameof(R.totalPriceNet)), new Binding(nameof(AuftragsBestandItem.Kalkulation) + "." + nameof(Calculation.FinalPriceTotalNetto)) { Converter = LSValueConverter<NullableMoneyToStringConverter>.Instance });
            yield return new AuswahlBaseColumnInfo(AppEx.AppFindString(nameof(R.extraCost1)), new Binding(nameof(AuftragsBestandItem.Kalkulation) + "." + nameof(Calculation.Zusatzkosten1Netto)) { Converter = LSValueConverter<NullableMoneyToStringConverter>.Instance });
            yield return new AuswahlBaseColumnInfo(AppEx.AppFindString(nameof(R.extraCost2)), new Binding(nameof(AuftragsBestandItem.Kalkulation) + "." + nameof(Calculation.Zusatzkosten2Netto)) { Converter = LSValueConverter<NullableMoneyToStringConverter>.Instance });
        }

        /// <summary>
        /// Every call returns a new KalkulationSumView for the summed results.
        /// </summary>
        public UIElement GetNewResultViewElement()
        {
            return new KalkulationSumView();
        }

        /// <summary>
        /// Every call returns a new filter control for this evaluation.
        /// </summary>
        protected override UIElement GetNewFilterElement()
        {
            return new AuftragsBestandFilter();
        }
    }
}
