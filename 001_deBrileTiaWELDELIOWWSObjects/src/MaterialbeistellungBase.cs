/*
 * Maps one row of the Materialbeistellung table to a change-notifying object. Each attributed
 * property stores its value in a backing field and then calls RaisePropertyChanged with its own
 * name. Several column names in the Mappable attributes differ from the property names, so
 * renaming a property does not rename its column. The address has no Mappable attribute. GetValues
 * writes it into the values dictionary and Map reads it back, both after the base class has
 * handled the attributed columns.
 */
using de.BrileTia.Core.Mapper;
using System;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Die Materialbeistellung
    /// </summary>
    [TableName("Materialbeistellung")]
    public class MaterialbeistellungBase : MappableObjectID, IHaveAddress, ICreateChangeInfo
    {
        /// <summary>
        /// The backing field for Adresse is passed by reference to Adresse.Getter, so the getter
        /// may assign it before returning it.
        /// </summary>
        private IAdresse _Adresse;
        public IAdresse Adresse
        {
            get
            {
                return Objects.Adresse.Getter(ref _Adresse);
            }
            set
            {
                _Adresse = value;
                // The event is raised after the field is set, so handlers that read Adresse see
                // the new value. It is raised on every assignment, even when the value is
                // unchanged.
                RaisePropertyChanged(nameof(Adresse));
            }
        }

        /// <summary>
        /// Stored in the column Auftrag, and the Relation attribute ties it to Auftrag.ID. As a
        /// non-nullable long it reads 0 until it is assigned.
        /// </summary>
        private long _AuftragID;
        /// <summary>
        /// Der Auftrag
        /// </summary
        [Mappable("Auftrag")]
        [Relation(typeof(Auftrag), nameof(Auftrag.ID))]
        public long AuftragID
        {
            get
            {
                return _AuftragID;
            }
            set
            {
                _AuftragID = value;
                RaisePropertyChanged(nameof(AuftragID));
            }
        }

        private DateTime _Datum;
        /// <summary>
        /// Das Datum der <see cref="Materialbeistellung"/>
        /// </summary>
        [Mappable(nameof(Datum))]
        public DateTime Datum
        {
            get
            {
                return _Datum;
            }
            set
            {
                _Datum = value;
                RaisePropertyChanged(nameof(Datum));
            }
        }

        private DateTime _ErstelltAm;
        /// <summary>
        /// Wann erstellt
        /// </summary>
        [Mappable(nameof(ErstelltAm))]
        public DateTime ErstelltAm
        {
            get
            {
                return _ErstelltAm;
            }
            set
            {
                _ErstelltAm = value;
                RaisePropertyChanged(nameof(ErstelltAm));
            }
        }

        /// <summary>
        /// Column ErstelltVon. It is non-nullable like ErstelltAm, while GeaendertAm and
        /// GeaendertVonMitarbeiter are nullable, so both of those can stay null.
        /// </summary>
        private Int64 _ErstelltVonMitarbeiter;
        /// <summary>
        /// Von wem Erstellt
        /// </summary>
        [Mappable("ErstelltVon")]
        public Int64 ErstelltVonMitarbeiter
        {
            get
            {
                return _ErstelltVonMitarbeiter;
            }
            set
            {
                _ErstelltVonMitarbeiter = value;
                RaisePropertyChanged(nameof(ErstelltVonMitarbeiter));
            }
        }

        private Nullable<DateTime> _FaelligAm;
        /// <summary>
        /// Bis wann auszuführen
        /// </summary>
        [Mappable(nameof(FaelligAm))]
        public Nullable<DateTime> FaelligAm
        {
            get
            {
                return _FaelligAm;
            }
            set
            {
                _FaelligAm = value;
                RaisePropertyChanged(nameof(FaelligAm));
            }
        }

        /// <summary>
        /// The property is Freitext, but the column name given here is Zusatztext.
        /// </summary>
        private String _Freitext;
        /// <summary>
        /// Zusatztext
        /// </summary>
        [Mappable("Zusatztext")]
        public String Freitext
        {
            get
            {
                return _Freitext;
            }
            set
            {
                _Freitext = value;
                RaisePropertyChanged(nameof(Freitext));
            }
        }

        private Nullable<DateTime> _GeaendertAm;
        /// <summary>
        /// Wann geändert
        /// </summary>
        [Mappable(nameof(GeaendertAm))]
        public Nullable<DateTime> GeaendertAm
        {
            get
            {
                return _GeaendertAm;
            }
            set
            {
                _GeaendertAm = value;
                RaisePropertyChanged(nameof(GeaendertAm));
            }
        }

        /// <summary>
        /// The column string here is GeandertVon, spelled differently from the property. The mapper
        /// uses this string and not the property name.
        /// </summary>
        private Int64? _GeaendertVonMitarbeiter;
        /// <summary>
        /// Von wem geändert
        /// </summary>
        [Mappable("GeandertVon")]
        public Int64? GeaendertVonMitarbeiter
        {
            get
            {
                return _GeaendertVonMitarbeiter;
            }
            set
            {
                _GeaendertVonMitarbeiter = value;
                RaisePropertyChanged(nameof(GeaendertVonMitarbeiter));
            }
        }

        /// <summary>
        /// Overridden only to attach the column name idMaterialbeistellung to the inherited key.
        /// The getter and setter delegate to the base and raise no event here.
        /// </summary>
        [Mappable("idMaterialbeistellung")]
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
        /// Column Lieferant. Unlike AuftragID, no Relation attribute is declared on this key.
        /// </summary>
        private Int64 _LieferantID;
        /// <summary>
        /// An welchen Lieferanten
        /// </summary>
        [Mappable("Lieferant")]
        public Int64 LieferantID
        {
            get
            {
                return _LieferantID;
            }
            set
            {
                _LieferantID = value;
                RaisePropertyChanged(nameof(LieferantID));
            }
        }

        private MaterialbeistellungStatus _Status;
        /// <summary>
        /// Der Status der Materialbeistellung
        /// </summary>
        [Mappable(nameof(Status))]
        public MaterialbeistellungStatus Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
                RaisePropertyChanged(nameof(Status));
            }
        }

        /// <summary>
        /// Column Versandart. Because it is nullable, a row can hold no shipping method.
        /// </summary>
        private Nullable<Int64> _VersandartID;
        /// <summary>
        /// Mit welcher Versandart
        /// </summary
        [Mappable("Versandart")]
        public Nullable<Int64> VersandartID
        {
            get
            {
                return _VersandartID;
            }
            set
            {
                _VersandartID = value;
                RaisePropertyChanged(nameof(VersandartID));
            }
        }

        /// <summary>
        /// Takes the base dictionary of mapped column values and extends it with the address
        /// entries through AddAdresse. includePrimaryKeys is passed through unchanged, so the base
        /// decides whether idMaterialbeistellung is included.
        /// </summary>
        public override Dictionary<String, Object> GetValues(MapConversionFlags flags, bool includePrimaryKeys = false)
        {
            return base.GetValues(flags, includePrimaryKeys).AddAdresse(this);
        }

        /// <summary>
        /// Fills the attributed properties from the source first. MapAdresse then reads the address
        /// from the same source.
        /// </summary>
        public override void Map(ColumnValueSource source, MapConversionFlags flags)
        {
            base.Map(source, flags);
            this.MapAdresse(source);
        }
    }
}
