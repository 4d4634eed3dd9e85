/*
 * Holds one priced line item's inputs: quantity, unit, VAT rate, a retail price entered net or
 * gross and per unit or as a total, and two extra costs entered net or gross. Every per-unit,
 * total, final and VAT amount is computed on read, so setters only store inputs and raise change
 * notifications for everything derived from them. Net/gross conversion uses the attached MwStSatz
 * object and leaves values unchanged without one. Quantity or rate changes go through the
 * overridable OnMengeOrVatChange. Add and ClearForAdd sum instances into one, and Map builds the
 * rate object after the mapped columns are filled.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using System;
using System.Linq;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class Calculation : MappableWWSObject
    {

        /// <summary>
        /// The getter clamps this to at least 1, so a new instance reports Menge 1 and the
        /// divisions by Menge in the total-price branches never divide by zero.
        /// </summary>
        private int _Menge;
        private long? _MengeneinheitID;
        private MwStSatz _MwSt;
        private string _MwStKuerzel;

        [Mappable("Menge")]
        public virtual int Menge
        {
            get
            {
                // The clamp is written back into the field, e.g. a stored 0 or -3 becomes 1 on
                // first read.
                if (this._Menge <= 0)
                    this._Menge = 1;
                return this._Menge;
            }
            set
            {
                // Non-positive input is stored as 1 rather than rejected, e.g. setting -5 leaves
                // Menge at 1.
                if (value <= 0)
                    this._Menge = 1;
                else
                    this._Menge = value;

                this.RaisePropertyChanged("Menge");
                // Quantity feeds every per-unit and total conversion, so all computed price groups
                // are re-announced through the overridable hook.
                this.OnMengeOrVatChange();
            }
        }

        [Mappable("Mengeneinheit")]
        public Int64? MengeneinheitID { get { return _MengeneinheitID; } set { _MengeneinheitID = value; this.RaisePropertyChanged("MengeneinheitID"); } }

        public MwStSatz MwSt 
        { 
            get { return _MwSt; } 
            set 
            { 
                // Detaches from the previous rate object first, so a later Satz change on it no
                // longer triggers recalculation for this instance.
                if(_MwSt != null) 
                    _MwSt.PropertyChanged -= MwSt_PropertyChanged; 
                
                _MwSt = value;
                
                // Subscribing lets a change of the new rate's Satz refresh all computed prices
                // through MwSt_PropertyChanged.
                if(_MwSt != null) 
                    _MwSt.PropertyChanged += MwSt_PropertyChanged;
                
                this.RaisePropertyChanged("MwSt");
                // HasMwSt depends on both MwSt and MwStKuerzel, so each of their setters raises
                // it.
                this.RaisePropertyChanged("HasMwSt");
                this.OnMengeOrVatChange();
            } 
        }

        /// <summary>
        /// Only the abbreviation is a mapped column; Map tests it to decide whether to build the
        /// MwSt object.
        /// </summary>
        [Mappable("MwSt")]
        public string MwStKuerzel { get { return _MwStKuerzel; } set { _MwStKuerzel = value; this.RaisePropertyChanged("MwStKuerzel"); this.RaisePropertyChanged("HasMwSt"); } }

        /// <summary>
        /// True when either a rate object or just an abbreviation is present; the net/gross
        /// conversions read only the MwSt object, so an abbreviation alone changes no computed
        /// amount.
        /// </summary>
        public bool HasMwSt { get { return this.MwSt != null || this.MwStKuerzel != null; } }

        #region RetailPrice Stuff
        /// <summary>
        /// Together with _PriceUnitType this selects one of four readings of PriceValue used by the
        /// RetailPrice* properties; it starts as net.
        /// </summary>
        private EinzelpreisTyp _PriceValueType = EinzelpreisTyp.Netto;

        private Money? _PriceValue;

        private string _PriceText;

        /// <summary>
        /// Raises both retail and final-price notifications because FinalPriceTotalNetto is built
        /// from RetailPriceTotalNetto.
        /// </summary>
        [Mappable("EinzelpreisValue")]
        public Money? PriceValue { get { return _PriceValue; } set { _PriceValue = value; this.RaiseRetailPricePropertiesChanged(); this.RaiseFinalPricePropertiesChanged(); } }


        [Mappable("EinzelpreisTyp")]
        public EinzelpreisTyp PriceValueType
        {
            get { return _PriceValueType; }
            set
            {
                _PriceValueType = value;

                this.RaiseRetailPricePropertiesChanged();
                this.RaiseFinalPricePropertiesChanged();
            }
        }

        [Mappable("EinzelpreisText")]
        public string PriceText { get { return _PriceText; } set { _PriceText = value; this.RaisePropertyChanged("PriceText"); } }

        /// <summary>
        /// ProTeil means PriceValue is the price of one part, Total means it covers the whole
        /// Menge.
        /// </summary>
        [Mappable("EinzelpreisUnitTyp")]
        public KalkulationZuschlagTyp PriceUnitType
        {
            get { return _PriceUnitType; }
            set
            {
                _PriceUnitType = value;
                this.RaiseRetailPricePropertiesChanged();
                this.RaiseFinalPricePropertiesChanged();
            }
        }


        public bool PriceUnitTypeIsPerUnit { get { return this.PriceUnitType == KalkulationZuschlagTyp.ProTeil; } }


        public bool PriceUnitTypeIsTotal { get { return this.PriceUnitType == KalkulationZuschlagTyp.Total; } }


        /// <summary>
        /// Each of the four RetailPriceValueType* flags describes one combination of value type and
        /// unit type, so at most one is true. Setting a flag true switches both enums; setting
        /// false is ignored, so the combination changes only when another flag is set true.
        /// </summary>
        public bool RetailPriceValueTypeIsPerUnitNetto
        {
            get { return this.PriceValueType == EinzelpreisTyp.Netto && this.PriceUnitType == KalkulationZuschlagTyp.ProTeil; }
            set { if (value)
                {
                    this.PriceValueType = EinzelpreisTyp.Netto;
                    this.PriceUnitType = KalkulationZuschlagTyp.ProTeil;
                } }
        }


        public bool RetailPriceValueTypeIsPerUnitBrutto
        {
            get { return this.PriceValueType == EinzelpreisTyp.Brutto && this.PriceUnitType == KalkulationZuschlagTyp.ProTeil; }
            set
            {
                if (value)
                {
                    this.PriceValueType = EinzelpreisTyp.Brutto;
                    this.PriceUnitType = KalkulationZuschlagTyp.ProTeil;
                }
            }
        }

        public bool RetailPriceValueTypeIsTotalNetto
        {
            get { return this.PriceValueType == EinzelpreisTyp.Netto && this.PriceUnitType == KalkulationZuschlagTyp.Total; }
            set
            {
                if (value)
                {
                    this.PriceValueType = EinzelpreisTyp.Netto;
                    this.PriceUnitType = KalkulationZuschlagTyp.Total;
                }
            }
        }

        public bool RetailPriceValueTypeIsTotalBrutto
        {
            get { return this.PriceValueType == EinzelpreisTyp.Brutto && this.PriceUnitType == KalkulationZuschlagTyp.Total; }
            set
            {
                if (value)
                {
                    this.PriceValueType = EinzelpreisTyp.Brutto;
                    this.PriceUnitType = KalkulationZuschlagTyp.Total;
                }
            }
        }


        /// <summary>
        /// The setter stores any value, including 0 or negatives; the getter clamps the field to 1
        /// on read, so the divisions by PartsPerPackage never divide by zero. Setting it raises
        /// every computed group because per-unit totals depend on it.
        /// </summary>
        [Mappable("EinzelpreisPartsPerPackage")]
        public virtual int PartsPerPackage { get { if (this._PartsPerPackage < 1) this._PartsPerPackage = 1; return this._PartsPerPackage; } set { this._PartsPerPackage = value; this.RaiseAllPropertiesChanged(); } }

        /// <summary>
        /// Unlike _PriceValueType this field has no initializer, so it starts at the enum's default
        /// value.
        /// </summary>
        private KalkulationZuschlagTyp _PriceUnitType;

        private int _PartsPerPackage;

        #endregion

        #region Zusatzkosten1 Stuff
        /// <summary>
        /// Extra costs start as net; the value type decides whether Zusatzkosten1Value is read as a
        /// net or a gross amount.
        /// </summary>
        private EinzelpreisTyp _Zusatzkosten1ValueType = EinzelpreisTyp.Netto;

        private Money? _Zusatzkosten1Value;

        private string _Zusatzkosten1Text;

        [Mappable("Zusatzkosten1Value")]
        public Money? Zusatzkosten1Value
        {
            get { return _Zusatzkosten1Value; }
            set
            {
                _Zusatzkosten1Value = value;
                this.RaiseZusazukosten1PropertiesChanged();
                this.RaiseFinalPricePropertiesChanged();
            }
        }


        [Mappable("Zusatzkosten1Typ")]
        public EinzelpreisTyp Zusatzkosten1ValueType
        {
            get { return _Zusatzkosten1ValueType; }
            set
            {
                _Zusatzkosten1ValueType = value; 

                this.RaiseZusazukosten1PropertiesChanged();
                this.RaiseFinalPricePropertiesChanged();
            }
        }

        [Mappable("Zusatzkosten1Text")]
        public string Zusatzkosten1Text { get { return _Zusatzkosten1Text; } set { _Zusatzkosten1Text = value; this.RaisePropertyChanged("Zusatzkosten1Text"); } }

        /// <summary>
        /// Setting false selects Brutto instead of doing nothing, so after setting either flag of
        /// this pair exactly one of the two is true.
        /// </summary>
        public bool Zusatzkosten1ValueTypeIsNetto
        {
            get { return this.Zusatzkosten1ValueType == EinzelpreisTyp.Netto; }
            set { this.Zusatzkosten1ValueType = value ? EinzelpreisTyp.Netto : EinzelpreisTyp.Brutto; }
        }

        public bool Zusatzkosten1ValueTypeIsBrutto
        {
            get { return this.Zusatzkosten1ValueType == EinzelpreisTyp.Brutto; }
            set { this.Zusatzkosten1ValueType = value ? EinzelpreisTyp.Brutto : EinzelpreisTyp.Netto; }
        }
        #endregion

        #region Zusatzkosten2 Stuff

        /// <summary>
        /// Mirrors the Zusatzkosten1 region with its own backing fields and notification method.
        /// </summary>
        private EinzelpreisTyp _Zusatzkosten2ValueType = EinzelpreisTyp.Netto;

        private Money? _Zusatzkosten2Value;

        private string _Zusatzkosten2Text;

        [Mappable("Zusatzkosten2Value")]
        public Money? Zusatzkosten2Value { get { return _Zusatzkosten2Value; } set { _Zusatzkosten2Value = value; this.RaiseZusazukosten2PropertiesChanged(); this.RaiseFinalPricePropertiesChanged(); } }


        [Mappable("Zusatzkosten2Typ")]
        public EinzelpreisTyp Zusatzkosten2ValueType
        {
            get { return _Zusatzkosten2ValueType; }
            set
            {
                _Zusatzkosten2ValueType = value;

                this.RaiseZusazukosten2PropertiesChanged();
                this.RaiseFinalPricePropertiesChanged();
            }
        }

        [Mappable("Zusatzkosten2Text")]
        public string Zusatzkosten2Text { get { return _Zusatzkosten2Text; } set { _Zusatzkosten2Text = value; this.RaisePropertyChanged("Zusatzkosten2Text"); } }

        /// <summary>
        /// Same behaviour as the Zusatzkosten1 pair: false selects the other value type.
        /// </summary>
        public bool Zusatzkosten2ValueTypeIsNetto { get { return this.Zusatzkosten2ValueType == EinzelpreisTyp.Netto; } set { this.Zusatzkosten2ValueType = value ? EinzelpreisTyp.Netto : EinzelpreisTyp.Brutto; } }


        public bool Zusatzkosten2ValueTypeIsBrutto { get { return this.Zusatzkosten2ValueType == EinzelpreisTyp.Brutto; } set { this.Zusatzkosten2ValueType = value ? EinzelpreisTyp.Brutto : EinzelpreisTyp.Netto; } }

        #endregion

        #region Zusatzkosten1 calculated Properties
        /// <summary>
        /// Converts the stored extra cost into the requested form; a null value stays null, and
        /// without an MwSt object net and gross are equal.
        /// </summary>
        public Money? Zusatzkosten1Netto { get { return this.ValueToNettoOrBrutto(this.Zusatzkosten1Value, this.Zusatzkosten1ValueType, EinzelpreisTyp.Netto); } }
        public Money? Zusatzkosten1Brutto { get { return this.ValueToNettoOrBrutto(this.Zusatzkosten1Value, this.Zusatzkosten1ValueType, EinzelpreisTyp.Brutto); } }

        #endregion

        #region Zusatzkosten2 calculated Properties

        public Money? Zusatzkosten2Netto { get { return this.ValueToNettoOrBrutto(this.Zusatzkosten2Value, this.Zusatzkosten2ValueType, EinzelpreisTyp.Netto); } }
        public Money? Zusatzkosten2Brutto { get { return this.ValueToNettoOrBrutto(this.Zusatzkosten2Value, this.Zusatzkosten2ValueType, EinzelpreisTyp.Brutto); } }
        #endregion

        #region Methods

        /// <summary>Values of the passed <paramref name="kalkulation"/> are summed up to this instance</summary>
        public void Add(Calculation kalkulation)
        {
            // The other instance's price is first reduced to net per unit and its extra costs to
            // net, then added to this instance's stored values; a null on either side keeps the
            // other operand, e.g. a null PriceValue plus 12 gives 12.
            this.PriceValue = this.DecimalNullableAdd(this.PriceValue, kalkulation.RetailPricePerUnitNetto);
            this.Zusatzkosten1Value = this.DecimalNullableAdd(this.Zusatzkosten1Value, kalkulation.Zusatzkosten1Netto);
            this.Zusatzkosten2Value = this.DecimalNullableAdd(this.Zusatzkosten2Value, kalkulation.Zusatzkosten2Netto);
        }

        /// <summary>This Method clears the Properties that needed for an add - so the leave the resulting price</summary>
        public virtual void ClearForAdd()
        {
            // Resets only the summed inputs and sets their types to net, leaving Menge, unit,
            // MwSt, PriceUnitType and PartsPerPackage as they are, so following Add calls
            // accumulate net values onto those remaining settings.
            this.PriceText = null;
            this.PriceValue = null;
            this.PriceValueType = EinzelpreisTyp.Netto;
            this.Zusatzkosten1Text = null;
            this.Zusatzkosten1Value = null;
            this.Zusatzkosten1ValueType = EinzelpreisTyp.Netto;
            this.Zusatzkosten2Text = null;
            this.Zusatzkosten2Value = null;
            this.Zusatzkosten2ValueType = EinzelpreisTyp.Netto;
        }

        public virtual void CopyValuesFrom(Calculation source)
        {
            // Every assignment goes through the public setter, so Menge is clamped, the rate
            // subscription moves to the source's MwSt, and notifications fire per property.
            this.Menge = source.Menge;
            this.MengeneinheitID = source.MengeneinheitID;
            // The rate is assigned before the prices, so the price notifications below are raised
            // with the source's rate already in place.
            this.MwSt = source.MwSt;
            this.MwStKuerzel = source.MwStKuerzel;
            this.PriceText = source.PriceText;
            this.PriceValue = source.PriceValue;
            this.PriceValueType = source.PriceValueType;
            this.PriceUnitType = source.PriceUnitType;
            this.PartsPerPackage = source.PartsPerPackage;
            this.Zusatzkosten1Text = source.Zusatzkosten1Text;
            this.Zusatzkosten1Value = source.Zusatzkosten1Value;
            this.Zusatzkosten1ValueType = source.Zusatzkosten1ValueType;
            this.Zusatzkosten2Text = source.Zusatzkosten2Text;
            this.Zusatzkosten2Value = source.Zusatzkosten2Value;
            this.Zusatzkosten2ValueType = source.Zusatzkosten2ValueType;
        }
        #endregion

        #region Final Price calculated Properties
        public Money? FinalPriceTotalNetto
        {
            get
            {
                // Starts from the retail total and adds each extra cost in net; nulls are skipped,
                // e.g. retail 20, extra cost 1 null and extra cost 2 5 give 25, and all three null
                // give null.
                Money? result = this.RetailPriceTotalNetto;
                result = this.DecimalNullableAdd(result, this.Zusatzkosten1Netto);
                result = this.DecimalNullableAdd(result, this.Zusatzkosten2Netto);
                return result;
            }
        }

        /// <summary>
        /// VAT is the gross final total minus the net one and is null when there is no net total;
        /// without an MwSt object both totals are equal.
        /// </summary>
        public Money? FinalPriceVat { get { return (this.FinalPriceTotalBrutto != null && this.FinalPriceTotalNetto != null) ? (this.FinalPriceTotalBrutto - this.FinalPriceTotalNetto) : null; } }

        /// <summary>
        /// Gross is derived from the summed net total rather than by summing the individual gross
        /// amounts.
        /// </summary>
        public Money? FinalPriceTotalBrutto { get { return this.NettoToBrutto(this.FinalPriceTotalNetto); } }
        #endregion

        #region RetailPrice calculated Properties
        /// <summary>
        /// Reduces PriceValue to a net price per part: per-unit values pass through or convert from
        /// gross, totals are divided by Menge, e.g. a net total of 60 for Menge 6 gives 10.
        /// PartsPerPackage is not used here, and any enum combination outside the four throws.
        /// </summary>
        public Money? RetailPricePerUnitNetto
        {
            get
            {
                if (this.RetailPriceValueTypeIsPerUnitNetto)
                    return this.PriceValue;
                else if (this.RetailPriceValueTypeIsPerUnitBrutto)
                    return this.ValueToNettoOrBrutto(this.PriceValue, EinzelpreisTyp.Brutto, EinzelpreisTyp.Netto);
                else if (this.RetailPriceValueTypeIsTotalNetto)
                    return this.PriceValue / this.Menge;
                else if (this.RetailPriceValueTypeIsTotalBrutto)
                    return this.ValueToNettoOrBrutto(this.PriceValue, EinzelpreisTyp.Brutto, EinzelpreisTyp.Netto) / this.Menge;
                else throw new InvalidOperationException(string.Concat(this.GetType(), ".", "PriceUnitType", " and/or ", this.GetType(), ".", "PriceValueType", " have invalid values!"));
            }
        }
        /// <summary>
        /// Per-unit prices are multiplied by Menge and divided by PartsPerPackage, e.g. 10 per
        /// unit, Menge 6, PartsPerPackage 3 gives 20; totals are returned as stored or converted
        /// from gross. A null PriceValue yields null through the lifted operators.
        /// </summary>
        public Money? RetailPriceTotalNetto
        {
            get
            {
                if (this.RetailPriceValueTypeIsPerUnitNetto)
                    return (this.PriceValue * this.Menge) / this.PartsPerPackage;
                else if (this.RetailPriceValueTypeIsPerUnitBrutto)
                    return (this.ValueToNettoOrBrutto(this.PriceValue, EinzelpreisTyp.Brutto, EinzelpreisTyp.Netto) * this.Menge) / this.PartsPerPackage;
                else if (this.RetailPriceValueTypeIsTotalNetto)
                    return this.PriceValue;
                else if (this.RetailPriceValueTypeIsTotalBrutto)
                    return this.ValueToNettoOrBrutto(this.PriceValue, EinzelpreisTyp.Brutto, EinzelpreisTyp.Netto);
                else throw new InvalidOperationException(string.Concat(this.GetType(), ".", "PriceUnitType", " and/or ", this.GetType(), ".", "PriceValueType", " have invalid values!"));
            }
        }

        /// <summary>
        /// Gross counterpart of RetailPricePerUnitNetto: net inputs are converted to gross, totals
        /// are divided by Menge.
        /// </summary>
        public Money? RetailPricePerUnitBrutto
        {
            get
            {
                if (this.RetailPriceValueTypeIsPerUnitNetto)
                    return this.ValueToNettoOrBrutto(this.PriceValue, EinzelpreisTyp.Netto, EinzelpreisTyp.Brutto);
                else if (this.RetailPriceValueTypeIsPerUnitBrutto)
                    return this.PriceValue;
                else if (this.RetailPriceValueTypeIsTotalNetto)
                    return this.ValueToNettoOrBrutto(this.PriceValue, EinzelpreisTyp.Netto, EinzelpreisTyp.Brutto) / this.Menge;
                else if (this.RetailPriceValueTypeIsTotalBrutto)
                    return this.PriceValue / this.Menge;
                else throw new InvalidOperationException(string.Concat(this.GetType(), ".", "PriceUnitType", " and/or ", this.GetType(), ".", "PriceValueType", " have invalid values!"));
            }
        }
        /// <summary>
        /// Gross counterpart of RetailPriceTotalNetto, with the same Menge and PartsPerPackage
        /// scaling for per-unit inputs.
        /// </summary>
        public Money? RetailPriceTotalBrutto
        {
            get
            {
                if (this.RetailPriceValueTypeIsPerUnitNetto)
                    return (this.ValueToNettoOrBrutto(this.PriceValue, EinzelpreisTyp.Netto, EinzelpreisTyp.Brutto) * this.Menge) / this.PartsPerPackage;
                else if (this.RetailPriceValueTypeIsPerUnitBrutto)
                    return (this.PriceValue * this.Menge) / this.PartsPerPackage;
                else if (this.RetailPriceValueTypeIsTotalNetto)
                    return this.ValueToNettoOrBrutto(this.PriceValue, EinzelpreisTyp.Netto, EinzelpreisTyp.Brutto);
                else if (this.RetailPriceValueTypeIsTotalBrutto)
                    return this.PriceValue;
                else throw new InvalidOperationException(string.Concat(this.GetType(), ".", "PriceUnitType", " and/or ", this.GetType(), ".", "PriceValueType", " have invalid values!"));
            }
        }

        /// <summary>
        /// Since the getter clamps PartsPerPackage to at least 1, this is true only for per-unit
        /// pricing with more than one part per package.
        /// </summary>
        public bool HasMultiplePartsPerPackage { get { return this.PriceUnitTypeIsPerUnit && this.PartsPerPackage != 1; } }


        #endregion

        #region Overrides
        public override void Map(ColumnValueSource source, MapConversionFlags flags)
        {
            // The base mapping runs first so MwStKuerzel is filled before it is tested.
            base.Map(source, flags);

            if(!string.IsNullOrWhiteSpace(this.MwStKuerzel))
            {
                // The rate is assigned before it is mapped, so the handler is already subscribed
                // when mapping runs; when the abbreviation is blank the existing MwSt object is
                // kept.
                this.MwSt = new MwStSatz();
                this.MwSt.Map(source);
            }
        }
        #endregion

        #region Protected Methods
        /// <param name="currentType">The type the value is in.</param>
        /// <param name="targetType">The type the value should be transformed to.</param>
        private Money? ValueToNettoOrBrutto(Money? value, EinzelpreisTyp currentType, EinzelpreisTyp targetType)
        {
            // Equal types return the value unchanged; otherwise net goes to gross and gross to
            // net, each passing null through.
            if (currentType == targetType)
                return value;
            else if (currentType == EinzelpreisTyp.Netto)
                return this.NettoToBrutto(value);
            else
                return this.BruttoToNetto(value);
        }

        /// <summary>
        /// Without a rate object the amount is returned unchanged, so conversions stay neutral
        /// until MwSt is set.
        /// </summary>
        protected Money? NettoToBrutto(Money? netto)
        {
            if (!netto.HasValue)
                return null;

            if (this.MwSt != null)
                return netto.Value.NettoToBrutto(this.MwSt.Satz);

            return netto.Value;
        }

        /// <summary>
        /// Same null and missing-rate handling as NettoToBrutto, in the opposite direction.
        /// </summary>
        protected Money? BruttoToNetto(Money? brutto)
        {
            if (!brutto.HasValue)
                return null;

            if (this.MwSt != null)
                return brutto.Value.BruttoToNetto(this.MwSt.Satz);

            return brutto.Value;
        }

        /// <summary>
        /// Treats null as absent rather than zero: one null operand returns the other, and the
        /// result is null only when both are null.
        /// </summary>
        protected Money? DecimalNullableAdd(Money? left, Money? right)
        {
            if (!left.HasValue)
                return right;

            if (!right.HasValue)
                return left;

            return left.Value + right.Value;
        }

        /// <summary>
        /// Subclasses can override this to react to quantity or rate changes; the base raises every
        /// computed price group but not Menge or MwSt themselves, which their setters raise.
        /// </summary>
        protected virtual void OnMengeOrVatChange()
        {
            this.RaiseAllPropertiesChanged();
        }
        #endregion

        #region Private Methods

        private void MwSt_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of Satz affects the amounts; nameof yields "Satz", so other property
            // changes on the rate object are ignored.
            if(e.PropertyName == nameof(MwSt.Satz))
                this.OnMengeOrVatChange();
        }

        /// <summary>
        /// Raises PropertyChanged on *all* Properties
        /// </summary>
        private void RaiseAllPropertiesChanged()
        {
            // The retail group already covers PartsPerPackage, the unit-type flags and the four
            // combination flags.
            this.RaiseRetailPricePropertiesChanged();
            this.RaiseFinalPricePropertiesChanged();
            this.RaiseZusazukosten1PropertiesChanged();
            this.RaiseZusazukosten2PropertiesChanged();
        }

        /// <summary>
        /// Raises PropertyChanged on Zusatzkosten1 Properties
        /// </summary>
        private void RaiseZusazukosten1PropertiesChanged()
        {
            this.RaisePropertyChanged("Zusatzkosten1Value");
            this.RaisePropertyChanged("Zusatzkosten1ValueType");
            this.RaisePropertyChanged("Zusatzkosten1ValueTypeIsNetto");
            this.RaisePropertyChanged("Zusatzkosten1ValueTypeIsBrutto");
            this.RaisePropertyChanged("Zusatzkosten1Netto");
            this.RaisePropertyChanged("Zusatzkosten1Brutto");
        }

        /// <summary>
        /// Raises PropertyChanged on Zusatzkosten2 Properties
        /// </summary>
        private void RaiseZusazukosten2PropertiesChanged()
        {
            this.RaisePropertyChanged("Zusatzkosten2Value");
            this.RaisePropertyChanged("Zusatzkosten2ValueType");
            this.RaisePropertyChanged("Zusatzkosten2ValueTypeIsNetto");
            this.RaisePropertyChanged("Zusatzkosten2ValueTypeIsBrutto");
            this.RaisePropertyChanged("Zusatzkosten2Netto");
            this.RaisePropertyChanged("Zusatzkosten2Brutto");
        }

        /// <summary>
        /// Raises PropertyChanged on all Retail related Properties and its Calculated Properites
        /// </summary>
        private void RaiseRetailPricePropertiesChanged()
        {
            this.RaisePropertyChanged("PriceValue");
            this.RaisePropertyChanged("PriceValueType");
            this.RaisePropertyChanged("PriceUnitType");
            this.RaisePropertyChanged("PriceUnitTypeIsPerUnit");
            this.RaisePropertyChanged("PriceUnitTypeIsTotal");
            this.RaisePropertyChanged("RetailPriceValueTypeIsPerUnitNetto");
            this.RaisePropertyChanged("RetailPriceValueTypeIsPerUnitBrutto");
            this.RaisePropertyChanged("RetailPriceValueTypeIsTotalNetto");
            this.RaisePropertyChanged("RetailPriceValueTypeIsTotalBrutto");
            this.RaisePropertyChanged("PartsPerPackage");
            this.RaisePropertyChanged("HasMultiplePartsPerPackage");

            this.RaisePropertyChanged("RetailPricePerUnitNetto");
            this.RaisePropertyChanged("RetailPricePerUnitBrutto");
            this.RaisePropertyChanged("RetailPriceTotalNetto");
            this.RaisePropertyChanged("RetailPriceTotalBrutto");
        }

        /// <summary>
        /// Raises PropertyChanged on all Final Price related Properties and its Calculated Properites
        /// </summary>
        private void RaiseFinalPricePropertiesChanged()
        {
            this.RaisePropertyChanged("FinalPriceTotalNetto");
            this.RaisePropertyChanged("FinalPriceTotalBrutto");
            this.RaisePropertyChanged("FinalPriceVat");
        }
        #endregion
    }
}
