using de.BrileTia.Core.Mapper;
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Die Kalkulationszuschläge (Stundensätze und Aufschlagsätze)
    /// </summary>
    [TableName("Zuschlag")]
    public class Kalkulationszuschlag : MappableObjectID, IKalkulationszuschlag
    {
        private String _Bezeichnung;
        /// <summary>
        /// Die Bezeichnung des Zuschlags
        /// </summary>
        [Mappable(nameof(Bezeichnung))]
        public String Bezeichnung
        {
            get
            {
                return _Bezeichnung;
            }

            set
            {
                _Bezeichnung = value;
                RaisePropertyChanged(nameof(Bezeichnung));
            }
        }

        /// <summary>
        /// The ID is stored in column idZuschlag rather than a column named ID.
        /// </summary>
        [Mappable("idZuschlag")]
        public override long ID
        {
            get
            {
                return base.ID;
            }

            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// New surcharge records start with these defaults until values are read from the database;
        /// the labour-hour cost defaults to 8.5 and may be null.
        /// </summary>
        private Decimal? _KostenArbeitsstunde = 8.5M;
        /// <summary>
        /// Die Kosten einer Arbeitsstunde
        /// </summary>
        [Mappable(nameof(KostenArbeitsstunde))]
        public Decimal? KostenArbeitsstunde
        {
            get
            {
                return _KostenArbeitsstunde;
            }
            set
            {
                _KostenArbeitsstunde = value;
                RaisePropertyChanged(nameof(KostenArbeitsstunde));
            }
        }

        /// <summary>
        /// Der Zuschlag auf Bezugskosten
        /// </summary>
        private Double _ZuschalgBezugskosten = 16;
        /// <summary>
        /// Der Zuschlag auf Bezugskosten (in Prozent)
        /// </summary>
        [Mappable(nameof(ZuschalgBezugskosten))]
        public double ZuschalgBezugskosten
        {
            get
            {
                return _ZuschalgBezugskosten;
            }
            set
            {
                _ZuschalgBezugskosten = value;
                RaisePropertyChanged(nameof(ZuschalgBezugskosten));
            }
        }

        /// <summary>
        /// Der Zuschlag auf Fremdleistungen
        /// </summary>
        private Double _ZuschalgFremdleistungen = 16;
        /// <summary>
        /// Der Zuschlag auf Fremdleistungen (in Prozent)
        /// </summary>
        [Mappable(nameof(ZuschalgFremdleistungen))]
        public double ZuschalgFremdleistungen
        {
            get
            {
                return _ZuschalgFremdleistungen;
            }
            set
            {
                _ZuschalgFremdleistungen = value;
                RaisePropertyChanged(nameof(ZuschalgFremdleistungen));
            }
        }

        /// <summary>
        /// Der Zuschlag auf Lohn
        /// </summary>
        private Double _ZuschalgLohn = 50;
        /// <summary>
        /// Der Zuschlag auf den Lohn (in Prozent)
        /// </summary>
        [Mappable(nameof(ZuschalgLohn))]
        public double ZuschalgLohn
        {
            get
            {
                return _ZuschalgLohn;
            }
            set
            {
                _ZuschalgLohn = value;
                RaisePropertyChanged(nameof(ZuschalgLohn));
            }
        }

        /// <summary>
        /// Der Zuschlag auf Material
        /// </summary>
        private Double _ZuschalgMaterial = 16;
        /// <summary>
        /// Der Zuschlag auf Material (in Prozent)
        /// </summary>
        [Mappable(nameof(ZuschalgMaterial))]
        public double ZuschalgMaterial
        {
            get
            {
                return _ZuschalgMaterial;
            }
            set
            {
                _ZuschalgMaterial = value;
                RaisePropertyChanged(nameof(ZuschalgMaterial));
            }
        }

        /// <summary>
        /// Der Zuschlag auf sontige Kosten
        /// </summary>
        private Double _ZuschalgSontigeKosten = 16;
        /// <summary>
        /// Der Zuschlag auf sontige Kosten (in Prozent)
        /// </summary>
        [Mappable(nameof(ZuschalgSontigeKosten))]
        public double ZuschalgSontigeKosten
        {
            get
            {
                return _ZuschalgSontigeKosten;
            }
            set
            {
                _ZuschalgSontigeKosten = value;
                RaisePropertyChanged(nameof(ZuschalgSontigeKosten));
            }
        }

        /// <summary>
        /// Der Zuschlag auf Verpackung
        /// </summary>
        private Double _ZuschalgVerpackung = 16;
        /// <summary>
        /// Der Zuschlag auf Verpackung (in Prozent)
        /// </summary>
        [Mappable(nameof(ZuschalgVerpackung))]
        public double ZuschalgVerpackung
        {
            get
            {
                return _ZuschalgVerpackung;
            }
            set
            {
                _ZuschalgVerpackung = value;
                RaisePropertyChanged(nameof(ZuschalgVerpackung));
            }
        }
    }
}
