/*
 * Represents a supplier request tied to an offer or order position, and owns a trade calculation
 * linked through KalkulationID. The calculation is created on the first access to Kalkulation with
 * this object as its host, so its ID reads and writes KalkulationID here, and every property
 * change it raises is raised again on this object under the same name. When mapping, the request's
 * own columns are read first, and the calculation is mapped from the same source only if a
 * calculation ID was loaded. String columns that declare MaxStringLength are shortened to that
 * length in their setters.
 */
using System;
using System.ComponentModel;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [TableName("AngebotPositionLieferantenAnfrage")]
    [System.Diagnostics.DebuggerDisplay("ID={ID}; Kalkulation={KalkulationID}")]
    public class LieferantenanfrageBase : MappableObjectID, IHaveCalculationWithTradeCalculation, IHaveCalculation, INotifyPropertyChanged
    {
        DateTime? _AnfrageDatum;
        int? _Anfragemenge;
        long _AngebotPositionsID;
        string _FreiText;
        string _Fremdposition;
        DateTime? _GueltigBis;
        CalculationWithTradeCalculation _Kalkulation;
        long? _KalkulationID;
        string _KennzeichenLieferant;
        DateTime? _LastPrintDate;
        long _LieferantID;
        string _LieferzeitTage;
        DateTime? _RueckmeldeDatum;
        LieferantenanfrageStatus _Status;

        [Mappable("DatumAnfrage")]
        public DateTime? AnfrageDatum
        {
            get { return _AnfrageDatum; }
            set
            {
                _AnfrageDatum = value;
                RaisePropertyChanged();
            }
        }

        [Mappable(nameof(Anfragemenge))]
        public int? Anfragemenge
        {
            get { return _Anfragemenge; }
            set
            {
                _Anfragemenge = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Foreign key to the position's ID, stored under a column name that differs from the
        /// property name.
        /// </summary>
        [Mappable("AngebotAuftragPosition"), Relation(typeof(AngebotAuftragPositionBase), nameof(AngebotAuftragPositionBase.ID))]
        public long AngebotAuftragPositionsID
        {
            get { return _AngebotPositionsID; }
            set
            {
                _AngebotPositionsID = value;
                RaisePropertyChanged();
            }
        }

        [Mappable("Zusatztext")]
        public string Freitext
        {
            get { return _FreiText; }
            set
            {
                _FreiText = value;
                RaisePropertyChanged();
            }
        }

        [Mappable(nameof(Fremdposition), MaxStringLength = 45)]
        public string Fremdposition
        {
            get { return _Fremdposition; }
            set
            {
                // The length limit comes from the Mappable attribute's MaxStringLength of 45, so
                // the setter and the column limit are declared in one place.
                _Fremdposition = value.ClampStringLengthToMappableMaxLength(this);
                RaisePropertyChanged();
            }
        }

        [Mappable(nameof(GueltigBis))]
        public DateTime? GueltigBis
        {
            get { return _GueltigBis; }
            set
            {
                _GueltigBis = value;
                RaisePropertyChanged();
            }
        }

        [Mappable("idAngebotPositionLieferantenAnfrage")]
        public override long ID
        {
            get { return base.ID; }
            set { base.ID = value; }
        }

        public CalculationWithTradeCalculation Kalkulation
        {
            get
            {
                if (_Kalkulation == null)
                {
                    // Passing this as the host makes the calculation's ID the same value as
                    // KalkulationID.
                    _Kalkulation = new CalculationWithTradeCalculation(this);
                    // Forwards every calculation change, e.g. CalcResultTotal, so bindings on the
                    // request refresh; the handler is never detached.
                    _Kalkulation.PropertyChanged += (s, e) =>
                    {
                        RaisePropertyChanged(e.PropertyName);
                    };
                }

                return _Kalkulation;
            }
        }

        /// <summary>
        /// The calculation keeps no ID of its own and reads this value through
        /// IHaveCalculationWithTradeCalculation.
        /// </summary>
        [Mappable("Kalkulation"), Relation(typeof(CalculationWithTradeCalculationBase), nameof(CalculationWithTradeCalculationBase.ID))]
        public long? KalkulationID
        {
            get { return _KalkulationID; }
            set
            {
                _KalkulationID = value;
                RaisePropertyChanged();
            }
        }

        [Mappable(nameof(KennzeichenLieferant), MaxStringLength = 45)]
        public string KennzeichenLieferant
        {
            get { return _KennzeichenLieferant; }
            set
            {
                _KennzeichenLieferant = value.ClampStringLengthToMappableMaxLength(this);
                RaisePropertyChanged();
            }
        }

        [Mappable(nameof(LastPrintDate))]
        public DateTime? LastPrintDate
        {
            get { return _LastPrintDate; }
            set
            {
                _LastPrintDate = value;
            }
        }

        [Mappable(nameof(Lieferant)), Relation(typeof(Lieferant), nameof(Lieferant.ID))]
        public long LieferantID
        {
            get { return _LieferantID; }
            set
            {
                _LieferantID = value;
                RaisePropertyChanged();
            }
        }

        [Mappable(nameof(LieferzeitTage), MaxStringLength = 45)]
        public string LieferzeitTage
        {
            get { return _LieferzeitTage; }
            set
            {
                _LieferzeitTage = value.ClampStringLengthToMappableMaxLength(this);
                RaisePropertyChanged();
            }
        }

        [Mappable("DatumRueckmeldung")]
        public DateTime? RueckmeldeDatum
        {
            get { return _RueckmeldeDatum; }
            set
            {
                _RueckmeldeDatum = value;
                RaisePropertyChanged();
            }
        }

        [Mappable(nameof(Status))]
        public LieferantenanfrageStatus Status
        {
            get { return _Status; }
            set
            {
                _Status = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Explicit interface member that exposes the same lazily created calculation under the
        /// base Calculation type.
        /// </summary>
        Calculation IHaveCalculation.Kalkulation { get { return Kalkulation; } }

        public override void Map(ColumnValueSource source, MapConversionFlags flags)
        {
            // Mapping the base first gives KalkulationID its loaded value before it is tested.
            base.Map(source, flags);
            // Without an ID no calculation object is created here, so Kalkulation stays unbuilt
            // until its first access.
            if (KalkulationID.HasValue)
            {
                Kalkulation.Map(source, flags);
            }
        }
    }
}
