/*
 * Maps one row of the "Lieferschein" table onto an observable object. Each mapped property stores
 * its backing field and then raises a change notification. The Mappable attributes bind properties
 * to columns, some under other names such as "ErstelltVon", "Kunde" and "idVersandarten", and the
 * primary key column is "idLieferschein". The address is not attribute-mapped. Map runs the base
 * column mapping and then MapAdresse on the same source. GetValues takes the base dictionary and
 * passes it through AddAdresse. Reading and writing therefore both handle the address beside the
 * plain columns.
 */
using de.BrileTia.Core.Mapper;
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [TableName("Lieferschein")]
    public class LieferscheinBase : MappableObjectID, IHaveAddress, ICreateChangeInfo, IHaveStatus<LieferscheinStatus>
    {
        #region Fields

        /// <summary>
        /// Backing field for Adresse, read only through Adresse.Getter, which receives it by ref
        /// and so can assign it during a read.
        /// </summary>
        private IAdresse _Adresse;

        private string _AnfrageNummer;

        /// <summary>
        /// Stored in the "Auftrag" column; the Relation attribute ties it to Auftrag.ID.
        /// </summary>
        private long _AuftragID;

        private DateTime _Datum;

        private DateTime _ErstelltAm;

        private long _ErstelltVonMitarbeiter;

        private DateTime? _GeaendertAm;

        private long? _GeaendertVonMitarbeiter;

        /// <summary>
        /// Customer ID, stored in the column "Kunde" rather than one named like the property.
        /// </summary>
        private long _KundeID;

        private LieferscheinStatus _Status;

        /// <summary>
        /// Nullable because a delivery note may have no shipping method; the column is
        /// "idVersandarten".
        /// </summary>
        private long? _VersandartID;

        private DateTime? _Versanddatum;

        #endregion Fields

        #region Properties

        public IAdresse Adresse
        {
            // The global-qualified type name is needed because inside this class the bare name
            // Adresse resolves to this property, not to the Adresse type whose static Getter is
            // called.
            get => global::de.BrileTia.WELDELIO.WWS.Objects.Adresse.Getter(ref _Adresse);
            set
            {
                _Adresse = value;
                // The field is assigned before the notification, so listeners reading Adresse in
                // their handler see the new value.
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// ID - AnfrageNamere (NULL, oder z.B Anfrage, oder Angebot)
        /// </summary>
        [Mappable(nameof(AnfrageNummer))]
        public string AnfrageNummer
        {
            get => _AnfrageNummer;
            set
            {
                _AnfrageNummer = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// ID - Auftrag, der zum Lieferschein gehört
        /// </summary>
        [Mappable(nameof(Auftrag))]
        [Relation(typeof(Auftrag), nameof(Auftrag.ID))]
        public long AuftragID
        {
            get => _AuftragID;
            set
            {
                _AuftragID = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Lieferdatum
        /// </summary>
        [Mappable(nameof(Datum))]
        public DateTime Datum
        {
            get => _Datum;
            set
            {
                _Datum = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Erstell Datum
        /// </summary>
        [Mappable(nameof(ErstelltAm))]
        public DateTime ErstelltAm
        {
            get => _ErstelltAm;
            set
            {
                _ErstelltAm = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Erstellt vom Mitarbeiter
        /// </summary>
        [Mappable("ErstelltVon")]
        public long ErstelltVonMitarbeiter
        {
            get => _ErstelltVonMitarbeiter;
            set
            {
                _ErstelltVonMitarbeiter = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Wann geändert
        /// </summary>
        [Mappable(nameof(GeaendertAm))]
        public DateTime? GeaendertAm
        {
            get => _GeaendertAm;
            set
            {
                _GeaendertAm = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Geändert vom Mitarbeiter
        /// </summary>
        [Mappable("GeaendertVon")]
        public long? GeaendertVonMitarbeiter
        {
            get => _GeaendertVonMitarbeiter;
            set
            {
                _GeaendertVonMitarbeiter = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Overridden only to attach the column name "idLieferschein"; storage and change
        /// notification stay in the base ID.
        /// </summary>
        [Mappable("idLieferschein")]
        public override long ID
        {
            get => base.ID;
            set => base.ID = value;
        }

        /// <summary>
        /// (relation) => ID - Kunde
        /// </summary>
        [Mappable("Kunde")]
        public long KundeID
        {
            get => _KundeID;
            set
            {
                _KundeID = value;
                RaisePropertyChanged();
            }
        }

        [Mappable(nameof(Status))]
        public LieferscheinStatus Status
        {
            get => _Status;
            set
            {
                _Status = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// ID - Versandart
        /// </summary>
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

        /// <summary>
        /// Versanddatum
        /// </summary>
        [Mappable(nameof(Versanddatum))]
        public DateTime? Versanddatum
        {
            get => _Versanddatum;
            set
            {
                _Versanddatum = value;
                RaisePropertyChanged();
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The base builds the column/value dictionary, with primary keys only when
        /// includePrimaryKeys is true. AddAdresse is then applied to that result with this object,
        /// so a save also carries the address that attribute mapping does not cover.
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, object> GetValues(MapConversionFlags flags, bool includePrimaryKeys = false)
        {
            return base.GetValues(flags, includePrimaryKeys).AddAdresse(this);
        }

        public override void Map(ColumnValueSource source, MapConversionFlags flags)
        {
            // Base mapping runs first so all attribute-mapped columns are set before the address
            // is read from the same source.
            base.Map(source, flags);

            // The address is filled from the same ColumnValueSource, so the source must also
            // contain the address columns.
            this.MapAdresse(source);
        }

        #endregion Methods
    }
}
