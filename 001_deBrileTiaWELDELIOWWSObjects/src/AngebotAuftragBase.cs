/*
 * Holds the mapped fields shared by AngebotAuftragBase subclasses: request and record numbers,
 * contact reference, due dates, free text, shipping method, kind, and creation and change stamps.
 * Each setter stores its value and raises a change notification. The address sits outside the
 * attribute mapping. Map first lets the base class fill the mapped properties and then reads the
 * address from the same source, and GetValues appends the address entries to the base values.
 * Reading Adresse never yields null, because Adresse.Getter fills or converts the backing field.
 */
using System;
using System.Collections.Generic;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects {
    public abstract class AngebotAuftragBase : MappableObjectID, IHaveAddress, ICreateChangeInfo {
        [Mappable("AnfrageNummer")]
        public string AnfrageNummer {
            get => _AnfrageNummer;
            set
            {
                _AnfrageNummer = value;
                RaisePropertyChanged();
            }
        }
        private string _AnfrageNummer;

        [Mappable("AngebotAuftragNummer")]
        public long? AngebotAuftragNummer
        {
            get => _AngebotAuftragNummer;
            set
            {
                _AngebotAuftragNummer = value;
                RaisePropertyChanged();
            }
        }
        private long? _AngebotAuftragNummer;

        /// <summary>
        /// Relation links this optional value to the ID of Ansprechpartner; null means none is set.
        /// </summary>
        [Mappable("idAnsprechpartner"), Relation(typeof(Objects.Ansprechpartner), nameof(ID))]
        public long? AnsprechpartnerID
        {
            get => _AnsprechpartnerID;
            set
            {
                _AnsprechpartnerID = value;
                RaisePropertyChanged();
            }
        }
        private long? _AnsprechpartnerID;

        #region Creator/Creation time Property's

        /// <summary>
        /// ErstelltAm and ErstelltVonMitarbeiter are not nullable, so an unset record carries
        /// DateTime.MinValue and 0. The change pair below stays null until it is set.
        /// </summary>
        [Mappable("ErstelltAm")]    
        public DateTime ErstelltAm 
        {
            get => _ErstelltAm;
            set
            {
                _ErstelltAm = value;
                RaisePropertyChanged();
            }
        }
        private DateTime _ErstelltAm;

        [Mappable("ErstelltVon")]
        public long ErstelltVonMitarbeiter {
            get => _ErstelltVonMitarbeiter;
            set
            {
                _ErstelltVonMitarbeiter = value;
                RaisePropertyChanged();
            }
        }
        private long _ErstelltVonMitarbeiter;
        #endregion

        [Mappable("FaelligAm")]
        public DateTime? FaelligAm
        {
            get => _FaelligAm;
            set
            {
                _FaelligAm = value;
                RaisePropertyChanged();
            }
        }
        private DateTime? _FaelligAm;

        [Mappable("ZusatzText")]
        public string Freitext
        {
            get => _Freitext;
            set
            {
                _Freitext = value;
                RaisePropertyChanged();
            }
        }
        private string _Freitext;

        #region Change/Modified date/by Property's
        [Mappable("GeaendertAm")]
        public DateTime? GeaendertAm {
            get => _GeaendertAm;
            set
            {
                _GeaendertAm = value;
                RaisePropertyChanged();
            }
        }
        private DateTime? _GeaendertAm;

        [Mappable("GeandertVon")]
        public long? GeaendertVonMitarbeiter
        {
            get => _GeaendertVonMitarbeiter;
            set
            {
                _GeaendertVonMitarbeiter = value;
                RaisePropertyChanged();
            }
        }
        private long? _GeaendertVonMitarbeiter;
        #endregion

        [Mappable("LieferantenAnfragenFaelligAm")]
        public DateTime? LieferantenAnfragenFaelligAm
        {
            get => _LieferantenAnfragenFaelligAm;
            set
            {
                _LieferantenAnfragenFaelligAm = value;
                RaisePropertyChanged();
            }
        }
        private DateTime? _LieferantenAnfragenFaelligAm;

        [Mappable("AngebotAuftragType")]
        public AngebotAuftragType Type
        {
            get => _Type;
            set
            {
                _Type = value;
                RaisePropertyChanged();
            }
        }
        private AngebotAuftragType _Type;

        [Mappable("idVersandarten")]
        public long? VersandartID
        {
            get => _VersandartID;
            set
            {
                _VersandartID = value;
                RaisePropertyChanged();
            }
        }
        private long? _VersandartID;

        /// <summary>
        /// This property has no Mappable attribute; it is carried only by the Map and GetValues
        /// overrides below.
        /// </summary>
        public Objects.IAdresse Adresse
        {
            // Passing the field by ref lets Getter store the Adresse it creates or converts, so
            // every later read returns that same object.
            get => Objects.Adresse.Getter(ref _Adresse);
            set
            {
                _Adresse = value;
                RaisePropertyChanged();
            }
        }
        private Objects.IAdresse _Adresse;

        #region Mapping Stuff
        /// <summary>
        /// The order of these calls matters: base.Map fills the attribute-mapped properties first,
        /// and then MapAdresse reads the address from the same source. MapAdresse receives only the
        /// source, not the flags.
        /// </summary>
        public override void Map(ColumnValueSource source, MapConversionFlags flags)
        {
            base.Map(source, flags);
            this.MapAdresse(source);
        }

        /// <summary>
        /// Starts from the base column/value dictionary, which includes primary keys when
        /// requested, and lets AddAdresse add the address entries for this object. Its result is
        /// what callers receive.
        /// </summary>
        public override Dictionary<string, object> GetValues(MapConversionFlags flags, bool includePrimaryKeys = false)
        {
            return ((Dictionary<string,object>)(base.GetValues(flags, includePrimaryKeys))).AddAdresse(this);
        }
        #endregion
    }
}
