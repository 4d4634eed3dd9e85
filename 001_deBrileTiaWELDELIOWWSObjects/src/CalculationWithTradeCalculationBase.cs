/*
 * Holds a trade calculation made of seven cost rows whose per-part and total results are summed
 * lazily and then extended with cash discount and VAT. Each row is created on first access with
 * InvalidateCalcRows as its change callback, so editing a row marks the cached sums dirty and
 * raises change events for every derived result. The next read of a sum recomputes them through
 * UpdateCalcIfDirty. The calculation's ID has no storage here: it is read from and written to the
 * host's KalkulationID, and host changes to it are relayed as ID changes. While automatic price
 * takeover is on, every recomputation copies the net per-part result into the base price fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [TableName("Kalkulation")]
    public class CalculationWithTradeCalculationBase : Calculation
    {
        /// <summary>
        /// The owner that holds the persisted calculation ID; set once in the constructor and
        /// subscribed to there.
        /// </summary>
        readonly IHaveCalculationWithTradeCalculation _Host;
        bool _CalcAutomaticPriceTakeover;
        TradeCalculationRow _CalcRowBezugskosten;
        TradeCalculationRow _CalcRowFremdleistung;
        TradeCalculationWageRow _CalcRowLohnkosten;
        TradeCalculationRow _CalcRowMaterial;
        TradeCalculationRow _CalcRowSonstigekosten;
        TradeCalculationRow _CalcRowSonstigekosten2;
        /// <summary>
        /// Cached sums, valid only while calcRowsDirty is false; read them through
        /// CalcRowSumPerUnit and CalcRowSumTotal so the cache gets refreshed first.
        /// </summary>
        Money? _CalcRowSumPerUnit;
        Money? _CalcRowSumTotal;
        TradeCalculationRow _CalcRowVerpackungskosten;
        double _Skonto;
        /// <summary>
        /// Starts true so the first read of a sum computes it; InvalidateCalcRows sets it and
        /// UpdateCalcIfDirty clears it.
        /// </summary>
        bool calcRowsDirty = true;

        public CalculationWithTradeCalculationBase(IHaveCalculationWithTradeCalculation host)
        {
            _Host = host;
            // Subscribing here is what turns the host's KalkulationID changes into ID changes on
            // this calculation; nothing in this class removes the handler.
            _Host.PropertyChanged += Host_PropertyChanged;
        }

        [Mappable(nameof(CalcAutomaticPriceTakeover))]
        public bool CalcAutomaticPriceTakeover
        {
            get { return _CalcAutomaticPriceTakeover; }
            set
            {
                _CalcAutomaticPriceTakeover = value;
                // Turning takeover on copies the current net per-part result into the price at
                // once, and later recomputations keep copying it while the flag stays true;
                // turning it off leaves the price as it is.
                if (value)
                {
                    CalcTakePriceToRetailPrice();
                }
                RaisePropertyChanged();
            }
        }

        public Money? CalcResultPerUnit
        {
            get { return CalcRowSumPerUnit; }
        }

        public Money? CalcResultPerUnitWithSkonto
        {
            // Every per-unit figure except CalcResultPerUnit is the matching total divided by
            // Menge, e.g. a discounted total of 200 with Menge 4 gives 50.
            get { return CalcResultTotalWithSkonto / Menge; }
        }

        public Money? CalcResultPerUnitWithSkontoAndVat
        {
            get { return CalcResultTotalWithSkontoAndVat / Menge; }
        }

        public Money? CalcResultPerUnitWithVat
        {
            get { return CalcResultTotalWithVat / Menge; }
        }

        public Money? CalcResultTotal
        {
            get { return CalcRowSumTotal; }
        }

        public Money? CalcResultTotalWithSkonto
        {
            get { return AddSkonto(CalcResultTotal); }
        }

        public Money? CalcResultTotalWithSkontoAndVat
        {
            // The discount is applied first and VAT second, so VAT is computed on the discounted
            // amount.
            get { return NettoToBrutto(CalcResultTotalWithSkonto); }
        }

        public Money? CalcResultTotalWithVat
        {
            get { return NettoToBrutto(CalcResultTotal); }
        }

        public TradeCalculationRow CalcRowBezugskosten
        {
            // Creates the row lazily with InvalidateCalcRows as its callback and this as its
            // owner; the other row getters follow the same pattern, so a row is only null if null
            // was assigned.
            get { return _CalcRowBezugskosten ?? (_CalcRowBezugskosten = new TradeCalculationRow("Bezugskosten", InvalidateCalcRows, this)); }
            // Assigning a row raises only this property's change and does not mark the sums dirty,
            // so code that replaces rows must call InvalidateCalcRows afterwards, as
            // CopyValuesFrom does.
            set
            {
                _CalcRowBezugskosten = value;
                RaisePropertyChanged();
            }
        }

        public TradeCalculationRow CalcRowFremdleistung
        {
            get { return _CalcRowFremdleistung ?? (_CalcRowFremdleistung = new TradeCalculationRow("Fremdleistung", InvalidateCalcRows, this)); }
            set
            {
                _CalcRowFremdleistung = value;
                RaisePropertyChanged();
            }
        }

        public TradeCalculationWageRow CalcRowLohnkosten
        {
            // The wage row uses the TradeCalculationWageRow subtype but is summed and mapped like
            // the other six rows.
            get { return _CalcRowLohnkosten ?? (_CalcRowLohnkosten = new TradeCalculationWageRow("Lohnkosten", InvalidateCalcRows, this)); }
            set
            {
                _CalcRowLohnkosten = value;
                RaisePropertyChanged();
            }
        }

        public TradeCalculationRow CalcRowMaterial
        {
            get { return _CalcRowMaterial ?? (_CalcRowMaterial = new TradeCalculationRow("Material", InvalidateCalcRows, this)); }
            set
            {
                _CalcRowMaterial = value;
                RaisePropertyChanged();
            }
        }

        public TradeCalculationRow CalcRowSonstigekosten
        {
            get { return _CalcRowSonstigekosten ?? (_CalcRowSonstigekosten = new TradeCalculationRow("Sonstigekosten", InvalidateCalcRows, this)); }
            set
            {
                _CalcRowSonstigekosten = value;
                RaisePropertyChanged();
            }
        }

        public TradeCalculationRow CalcRowSonstigekosten2
        {
            get { return _CalcRowSonstigekosten2 ?? (_CalcRowSonstigekosten2 = new TradeCalculationRow("Sonstigekosten2", InvalidateCalcRows, this)); }
            set
            {
                _CalcRowSonstigekosten2 = value;
                RaisePropertyChanged();
            }
        }

        public Money? CalcRowSumPerUnit
        {
            // Reading either sum recomputes both when dirty, so with takeover on a mere read can
            // also overwrite the price.
            get { UpdateCalcIfDirty(); return _CalcRowSumPerUnit; }
        }

        public Money? CalcRowSumTotal
        {
            get { UpdateCalcIfDirty(); return _CalcRowSumTotal; }
        }

        public TradeCalculationRow CalcRowVerpackungskosten
        {
            get { return _CalcRowVerpackungskosten ?? (_CalcRowVerpackungskosten = new TradeCalculationRow("Verpackungskosten", InvalidateCalcRows, this)); }
            set
            {
                _CalcRowVerpackungskosten = value;
                RaisePropertyChanged();
            }
        }

        public bool HasSkonto
        {
            get { return Skonto >= 0; }
        }

        [PrimaryKey]
        [Mappable("idKalkulation")]
        public virtual long? ID
        {
            // The value comes from the host, so changing ID here changes the host's KalkulationID
            // and the other way round.
            get { return _Host.KalkulationID; }
            set
            {
                _Host.KalkulationID = value;
                RaisePropertyChanged();
            }
        }

        [Mappable("Skonto")]
        public virtual double Skonto
        {
            get { return _Skonto; }
            set
            {
                _Skonto = value;
                // Changing the discount raises HasSkonto and goes through OnMengeOrVatChange,
                // which invalidates the sums so every discounted result is announced again.
                RaisePropertyChanged(nameof(HasSkonto));
                OnMengeOrVatChange();
            }
        }

        public override void ClearForAdd()
        {
            base.ClearForAdd();
            // A freshly added calculation starts with takeover off; setting it to false does not
            // touch the price already stored.
            CalcAutomaticPriceTakeover = false;
        }

        public override void CopyValuesFrom(Calculation source)
        {
            base.CopyValuesFrom(source);
            // Only another trade calculation supplies discount, rows and takeover; any other
            // Calculation source contributes just the base values.
            var sourceCalc = source as CalculationWithTradeCalculationBase;
            if (sourceCalc != null)
            {
                Skonto = sourceCalc.Skonto;
                // The clones get this object's InvalidateCalcRows as their callback, so edits to
                // the copies invalidate this calculation and not the source.
                CalcRowMaterial = sourceCalc.CalcRowMaterial.Clone(InvalidateCalcRows);
                CalcRowMaterial = sourceCalc.CalcRowMaterial.Clone(InvalidateCalcRows);
                CalcRowFremdleistung = sourceCalc.CalcRowFremdleistung.Clone(InvalidateCalcRows);
                CalcRowBezugskosten = sourceCalc.CalcRowBezugskosten.Clone(InvalidateCalcRows);
                CalcRowVerpackungskosten = sourceCalc.CalcRowVerpackungskosten.Clone(InvalidateCalcRows);
                CalcRowLohnkosten = sourceCalc.CalcRowLohnkosten.Clone(InvalidateCalcRows);
                CalcRowSonstigekosten = sourceCalc.CalcRowSonstigekosten.Clone(InvalidateCalcRows);
                CalcRowSonstigekosten2 = sourceCalc.CalcRowSonstigekosten2.Clone(InvalidateCalcRows);
                // Copied after the rows so that, when true, the setter takes the price from the
                // copied rows.
                CalcAutomaticPriceTakeover = sourceCalc.CalcAutomaticPriceTakeover;
                // Needed because the row setters do not invalidate; this makes the next read sum
                // the copied rows.
                InvalidateCalcRows();
            }
        }

        public override Dictionary<string, object> GetValues(MapConversionFlags flags, bool includePrimaryKeys = false)
        {
            // Appends the values of the seven rows to the base column set, in the same order that
            // Map and GetKalkulationEKZuschlagZeilen use.
            return base.GetValues(flags, includePrimaryKeys)
                .AddKalkulationEKZuschlagZeile(CalcRowMaterial)
                .AddKalkulationEKZuschlagZeile(CalcRowFremdleistung)
                .AddKalkulationEKZuschlagZeile(CalcRowBezugskosten)
                .AddKalkulationEKZuschlagZeile(CalcRowVerpackungskosten)
                .AddKalkulationEKZuschlagZeile(CalcRowLohnkosten)
                .AddKalkulationEKZuschlagZeile(CalcRowSonstigekosten)
                .AddKalkulationEKZuschlagZeile(CalcRowSonstigekosten2);
        }

        public void InvalidateCalcRows()
        {
            // Only marks the sums dirty and raises events; the sums are recomputed when a listener
            // reads them.
            calcRowsDirty = true;
            RaisePropertyChanged(nameof(CalcRowSumPerUnit));
            RaisePropertyChanged(nameof(CalcRowSumTotal));
            RaisePropertyChanged(nameof(CalcResultPerUnit));
            RaisePropertyChanged(nameof(CalcResultTotal));
            RaisePropertyChanged(nameof(CalcResultPerUnitWithSkonto));
            RaisePropertyChanged(nameof(CalcResultTotalWithSkonto));
            RaisePropertyChanged(nameof(CalcResultPerUnitWithVat));
            RaisePropertyChanged(nameof(CalcResultTotalWithVat));
            RaisePropertyChanged(nameof(CalcResultPerUnitWithSkontoAndVat));
            RaisePropertyChanged(nameof(CalcResultTotalWithSkontoAndVat));
        }

        public override void Map(ColumnValueSource source, MapConversionFlags flags)
        {
            // A DBNull calculation ID in the source means the row carries no calculation, so
            // neither the base values nor the rows are mapped and the object keeps its current
            // state.
            if (source.TryGet(GetFieldByPropertyName<CalculationWithTradeCalculation>(nameof(ID)), out object _value) && _value is DBNull)
            {
                return;
            }
            base.Map(source, flags);
            // The base values are mapped first; each row then reads its own columns from the same
            // source.
            CalcRowMaterial.Map(source, flags);
            CalcRowFremdleistung.Map(source, flags);
            CalcRowBezugskosten.Map(source, flags);
            CalcRowVerpackungskosten.Map(source, flags);
            CalcRowLohnkosten.Map(source, flags);
            CalcRowSonstigekosten.Map(source, flags);
            CalcRowSonstigekosten2.Map(source, flags);
        }

        protected IEnumerable<TradeCalculationRow> GetKalkulationEKZuschlagZeilen()
        {
            // The fixed set of seven rows that UpdateCalcIfDirty sums; subclasses can reuse it.
            return new[]
            {
                CalcRowMaterial,
                CalcRowFremdleistung,
                CalcRowBezugskosten,
                CalcRowVerpackungskosten,
                CalcRowLohnkosten,
                CalcRowSonstigekosten,
                CalcRowSonstigekosten2
            };
        }

        protected override void OnMengeOrVatChange()
        {
            base.OnMengeOrVatChange();
            // Quantity, VAT and discount all feed the derived results, so a change to any of them
            // has to invalidate the cache.
            InvalidateCalcRows();
        }

        Money? AddSkonto(Money? numb)
        {
            if (!numb.HasValue)
            {
                return null;
            }
            // A null amount stays null; otherwise the Money extension applies the Skonto value.
            return numb.Value.AddSkonto(Skonto);
        }

        void CalcTakePriceToRetailPrice()
        {
            // Reading CalcResultPerUnit may itself trigger a recomputation; the price is stored as
            // a net per-part value with the material row's parts per package.
            PriceValue = CalcResultPerUnit;
            PriceValueType = EinzelpreisTyp.Netto;
            PriceUnitType = KalkulationZuschlagTyp.ProTeil;
            PartsPerPackage = CalcRowMaterial.PartsPerPackage;
        }

        void Host_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only KalkulationID changes are relayed; other host properties are ignored.
            if (e.PropertyName == nameof(IHaveCalculationWithTradeCalculation.KalkulationID))
            {
                RaisePropertyChanged(nameof(ID));
            }
        }

        void UpdateCalcIfDirty()
        {
            if (!calcRowsDirty)
            {
                return;
            }


            // Cleared before summing so that the takeover below, which reads CalcResultPerUnit and
            // so calls back into this method, returns at once instead of recursing.
            calcRowsDirty = false;
            Money? numb = null;
            Money? money = null;
            foreach (var calculationWithTradeCalculationBase in GetKalkulationEKZuschlagZeilen())
            {
                // Per-part and total values are summed separately with DecimalNullableAdd, each
                // starting from null.
                numb = DecimalNullableAdd(numb, calculationWithTradeCalculationBase.BerechneteKostenMitZuschlagProTeil);
                money = DecimalNullableAdd(money, calculationWithTradeCalculationBase.BerechneteKostenMitZuschlagTotal);
            }

            _CalcRowSumPerUnit = numb;
            _CalcRowSumTotal = money;

            // Runs after both caches are stored, so the takeover reads the fresh per-part sum.
            if (CalcAutomaticPriceTakeover)
            {
                CalcTakePriceToRetailPrice();
            }
        }
    }
}
