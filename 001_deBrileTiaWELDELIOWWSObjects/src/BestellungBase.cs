/*
 * Maps one row of the Bestellung table, a purchase order, onto properties that raise change
 * notifications. Most columns are bound through Mappable attributes. The address is handled
 * separately: GetValues appends address columns after the base values, and Map reads them after
 * the base mapping. The order links to an optional Auftrag and a required Lieferant through
 * Relation attributes, and carries creation and change stamps plus a BestellungStatus.
 */
using de.BrileTia.Core.Mapper;
using System;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [TableName("Bestellung")]
    public class BestellungBase : MappableObjectID, IHaveAddress, ICreateChangeInfo, IHaveStatus<BestellungStatus>
    {
        public override System.Collections.Generic.Dictionary<string, object> GetValues(MapConversionFlags flags, bool includePrimaryKeys = false)
        {
            // The base column values are collected first. AddAdresse is then applied to them with
            // this object, and its result is returned, so one value set carries both the regular
            // and the address columns.
            return ((Dictionary<string, object>)base.GetValues(flags, includePrimaryKeys)).AddAdresse(this);
        }

        public override void Map(ColumnValueSource source, MapConversionFlags flags)
        {
            // The attribute-bound columns are mapped first. The address is then read from the same
            // source.
            base.Map(source, flags);
            this.MapAdresse(source);
        }
        private IAdresse _Adresse;
        public IAdresse Adresse
        {
            get
            {
                // The backing field is passed by ref, so Adresse.Getter can read and replace it.
                // The value returned comes from that helper rather than straight from the field.
                return Objects.Adresse.Getter(ref this._Adresse);
            }
            set
            {
                this._Adresse = value;
                this.RaisePropertyChanged("Adresse");
            }
        }

        private long? _AuftragID;
        /// <summary>
        /// Nullable, so an order can exist without a linked Auftrag. The Relation attribute ties
        /// the value to AuftragBase.ID.
        /// </summary>
        [Mappable("Auftrag")]
        [Relation(typeof(AuftragBase), "ID")]
        public long? AuftragID
        {
            get
            {
                return this._AuftragID;
            }
            set
            {
                this._AuftragID = value;
                this.RaisePropertyChanged("AuftragID");
            }
        }

        private DateTime _Datum;
        [Mappable("Datum")]
        public DateTime Datum
        {
            get
            {
                return this._Datum;
            }
            set
            {
                this._Datum = value;
                this.RaisePropertyChanged("Datum");
            }
        }

        private DateTime _ErstelltAm;
        [Mappable("ErstelltAm")]
        public DateTime ErstelltAm
        {
            get
            {
                return this._ErstelltAm;
            }
            set
            {
                this._ErstelltAm = value;
                this.RaisePropertyChanged("ErstelltAm");
            }
        }

        private long _ErstelltVonMitarbeiter;
        /// <summary>
        /// The column is named ErstelltVon while the property carries the Mitarbeiter suffix. The
        /// attribute string is what the mapper uses.
        /// </summary>
        [Mappable("ErstelltVon")]
        public long ErstelltVonMitarbeiter
        {
            get
            {
                return this._ErstelltVonMitarbeiter;
            }
            set
            {
                this._ErstelltVonMitarbeiter = value;
                this.RaisePropertyChanged("ErstelltVonMitarbeiter");
            }
        }

        private DateTime? _FaelligAm;
        [Mappable("FaelligAm")]
        public DateTime? FaelligAm
        {
            get
            {
                return this._FaelligAm;
            }
            set
            {
                this._FaelligAm = value;
                this.RaisePropertyChanged("FaelligAm");
            }
        }

        private DateTime? _GeaendertAm;
        [Mappable("GeaendertAm")]
        public DateTime? GeaendertAm
        {
            get
            {
                return this._GeaendertAm;
            }
            set
            {
                this._GeaendertAm = value;
                this.RaisePropertyChanged("GeaendertAm");
            }
        }

        private long? _GeaendertVonMitarbeiter;
        /// <summary>
        /// The mapped column name is spelled GeandertVon, unlike the property. Mapping goes by this
        /// string, so it has to stay as written.
        /// </summary>
        [Mappable("GeandertVon")]
        public long? GeaendertVonMitarbeiter
        {
            get
            {
                return this._GeaendertVonMitarbeiter;
            }
            set
            {
                this._GeaendertVonMitarbeiter = value;
                this.RaisePropertyChanged("GeaendertVonMitarbeiter");
            }
        }

        /// <summary>
        /// Overridden only to attach the column name idBestellung. Get and set pass straight
        /// through to the base ID.
        /// </summary>
        [Mappable("idBestellung")]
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

        private long _LieferantID;
        /// <summary>
        /// Non-nullable, unlike AuftragID, so every order refers to a supplier ID, 0 if never set.
        /// </summary>
        [Mappable("Lieferant")]
        [Relation(typeof(Lieferant), "ID")]
        public long LieferantID
        {
            get
            {
                return this._LieferantID;
            }
            set
            {
                this._LieferantID = value;
                this.RaisePropertyChanged("LieferantID");
            }
        }

        private BestellungStatus _Status;
        /// <summary>
        /// This is the value exposed through IHaveStatus&lt;BestellungStatus&gt;.
        /// </summary>
        [Mappable("Status")]
        public BestellungStatus Status
        {
            get
            {
                return this._Status;
            }
            set
            {
                this._Status = value;
                this.RaisePropertyChanged("Status");
            }
        }

        private string _ZahlungsBedingung;
        [Mappable("ZahlungsBedingung")]
        public string ZahlungsBedingung
        {
            get
            {
                return this._ZahlungsBedingung;
            }
            set
            {
                this._ZahlungsBedingung = value;
                this.RaisePropertyChanged("ZahlungsBedingung");
            }
        }
    }
}
