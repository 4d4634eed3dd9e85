/*
 * Maps one row of the EingangsRechnung table onto a notifying object. Each Mappable attribute
 * names the column behind a property, and the Relation attributes tie the Bestellung, Kostenstelle
 * and Lieferant IDs to the ID of the related type. Apart from ID, each setter stores its backing
 * field and then raises a change notification, and setters that feed the derived PriceWithSkonto
 * notify for it too. The setters of two string properties clamp the value to the maximum length
 * declared in their attribute. FileName and ID are overridable, and EingangsRechnung uses this to
 * add notifications.
 */
#define WWS
#define Landmaschinen

using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [TableName("EingangsRechnung")]
    public class EingangsRechnungBase : MappableObjectID, ICreateChangeInfo
    {
        /// <summary>
        /// The nullable link fields (this one, _KostenstelleID, _LieferantID and
        /// _GeaendertVonMitarbeiter) can stay empty, while _ErstelltVonMitarbeiter is a plain long
        /// and always holds a number.
        /// </summary>
        private long? _BestellungID;
        private DateTime _Date;
        private DateTime? _DueOn;
        private DateTime _ErstelltAm;
        private long _ErstelltVonMitarbeiter;
        private string _FileName;
        private WWSFileType? _FileType;
        private string _Freitext;
        private DateTime? _GeaendertAm;
        private long? _GeaendertVonMitarbeiter;
        private long? _KostenstelleID;
        private long? _LieferantID;
        private Money? _PayedAmount;
        private DateTime? _PayedOn;
        /// <summary>
        /// _Price is non-nullable while _PayedAmount is nullable, so PriceWithSkonto never meets a
        /// null price.
        /// </summary>
        private Money _Price;
        private string _Rechnungsnummer;
        private double _Skonto;
        private DateTime? _SkontoDueOn;
        private RechnungTyp _Type;

        [Mappable("idBestellung")]
        [Relation(typeof(BestellungBase), nameof(ID))]
        public long? BestellungID
        {
            get { return _BestellungID; }
            set
            {
                _BestellungID = value;
                RaisePropertyChanged(nameof(BestellungID));
            }
        }

        [Mappable("Date")]
        public DateTime Date
        {
            get { return _Date; }
            set
            {
                _Date = value;
                RaisePropertyChanged(nameof(Date));
            }
        }

        [Mappable("DueOn")]
        public DateTime? DueOn
        {
            get { return _DueOn; }
            set
            {
                _DueOn = value;
                RaisePropertyChanged(nameof(DueOn));
            }
        }

        [Mappable("ErstelltAm")]
        public DateTime ErstelltAm
        {
            get { return _ErstelltAm; }
            set
            {
                _ErstelltAm = value;
                RaisePropertyChanged(nameof(ErstelltAm));
            }
        }

        [Mappable("ErstelltVon")]
        public long ErstelltVonMitarbeiter
        {
            get { return _ErstelltVonMitarbeiter; }
            set
            {
                _ErstelltVonMitarbeiter = value;
                RaisePropertyChanged(nameof(ErstelltVonMitarbeiter));
            }
        }

        /// <summary>
        /// The setter passes the value through ClampStringLengthToMappableMaxLength with this as an
        /// argument, which clamps it to the 256 declared here.
        /// </summary>
        [Mappable("FileName", MaxStringLength = 256)]
        public virtual string FileName
        {
            get { return _FileName; }
            set
            {
                _FileName = value.ClampStringLengthToMappableMaxLength(this);
                RaisePropertyChanged(nameof(FileName));
            }
        }

        [Mappable("FileType")]
        public WWSFileType? FileType
        {
            get { return _FileType; }
            set
            {
                _FileType = value;
                RaisePropertyChanged(nameof(FileType));
            }
        }

        [Mappable("Freitext")]
        public string Freitext
        {
            get { return _Freitext; }
            set
            {
                _Freitext = value;
                RaisePropertyChanged(nameof(Freitext));
            }
        }

        [Mappable("GeaendertAm")]
        public DateTime? GeaendertAm
        {
            get { return _GeaendertAm; }
            set
            {
                _GeaendertAm = value;
                RaisePropertyChanged(nameof(GeaendertAm));
            }
        }

        [Mappable("GeandertVon")]
        public long? GeaendertVonMitarbeiter
        {
            get { return _GeaendertVonMitarbeiter; }
            set
            {
                _GeaendertVonMitarbeiter = value;
                RaisePropertyChanged(nameof(GeaendertVonMitarbeiter));
            }
        }

        /// <summary>
        /// This override only attaches the idEingangsRechnung column name; storage stays in
        /// MappableObjectID, and no notification is raised here.
        /// </summary>
        [Mappable("idEingangsRechnung")]
        public override long ID
        {
            get { return base.ID; }
            set { base.ID = value; }
        }

        [Mappable("idKostenstelle")]
        [Relation(typeof(Kostenstelle), nameof(ID))]
        public long? KostenstelleID
        {
            get { return _KostenstelleID; }
            set
            {
                _KostenstelleID = value;
                RaisePropertyChanged(nameof(KostenstelleID));
            }
        }

        [Mappable("idLieferant")]
        [Relation(typeof(LieferantBase), nameof(ID))]
        public long? LieferantID
        {
            get { return _LieferantID; }
            set
            {
                _LieferantID = value;
                RaisePropertyChanged(nameof(LieferantID));
            }
        }

        [Mappable("PayedAmount")]
        public Money? PayedAmount
        {
            get { return _PayedAmount; }
            set
            {
                _PayedAmount = value;
                RaisePropertyChanged(nameof(PayedAmount));
            }
        }

        [Mappable("PayedOn")]
        public DateTime? PayedOn
        {
            get { return _PayedOn; }
            set
            {
                _PayedOn = value;
                RaisePropertyChanged(nameof(PayedOn));
            }
        }

        [Mappable("Price")]
        public Money Price
        {
            get { return _Price; }
            set
            {
                _Price = value;
                RaisePropertyChanged(nameof(Price));
                RaisePropertyChanged(nameof(PriceWithSkonto));
            }
        }

        /// <summary>
        /// The value is derived and not mapped: Skonto acts as a percentage taken off Price. For
        /// Price 200 and Skonto 2, this gives 200 − (200 × 2) / 100 = 196. Skonto 0 returns Price
        /// unchanged.
        /// </summary>
        public Money PriceWithSkonto
        {
            // Nothing keeps Skonto between 0 and 100, so a negative Skonto raises the result above
            // Price.
            get { return Price - ((Price * Skonto) / 100.0); }
        }

        [Mappable("Rechnungsnummer", MaxStringLength = 45)]
        public string Rechnungsnummer
        {
            get { return _Rechnungsnummer; }
            set
            {
                // Same clamping as FileName, with the 45-character limit declared above.
                _Rechnungsnummer = value.ClampStringLengthToMappableMaxLength(this);
                RaisePropertyChanged(nameof(Rechnungsnummer));
            }
        }

        [Mappable("Skonto")]
        public double Skonto
        {
            get { return _Skonto; }
            set
            {
                _Skonto = value;
                RaisePropertyChanged(nameof(Skonto));
                // PriceWithSkonto has no setter of its own, so both this setter and Price's setter
                // must raise its change, or bound views would show a stale value.
                RaisePropertyChanged(nameof(PriceWithSkonto));
            }
        }

        [Mappable("SkontoDueOn")]
        public DateTime? SkontoDueOn
        {
            get { return _SkontoDueOn; }
            set
            {
                _SkontoDueOn = value;
                RaisePropertyChanged(nameof(SkontoDueOn));
            }
        }

        [Mappable("Type")]
        public RechnungTyp Type
        {
            get { return _Type; }
            set
            {
                _Type = value;
                RaisePropertyChanged(nameof(Type));
            }
        }
    }
}
