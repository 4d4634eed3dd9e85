/*
 * Maps one row of the DruckFormular table, a print form. It holds a designation, its content with
 * a content type, an optional attachment, an optional company-info reference and a flag for
 * predefined forms. Bezeichnung, ID and InhalTyp carry XmlAttribute. XmlSerializer therefore
 * writes those three as attributes and the other public read/write properties as elements.
 */
using de.BrileTia.Core.Mapper;
using System;
using System.Xml.Serialization;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [Serializable, TableName("DruckFormular")]
    public class DruckFormularBase : MappableObjectID
    {
        private long? _Anhang;
        /// <summary>
        /// Nullable, so a form can have no attachment. AnhangName in DruckFormular is the matching
        /// display text.
        /// </summary>
        [Mappable("Anhang")]
        public long? Anhang
        {
            get
            {
                return this._Anhang;
            }
            set
            {
                this._Anhang = value;
                this.RaisePropertyChanged("Anhang");
            }
        }

        private string _Bezeichnung;
        [XmlAttribute, Mappable("Bezeichnung")]
        public string Bezeichnung
        {
            get
            {
                return this._Bezeichnung;
            }
            set
            {
                this._Bezeichnung = value;
                this.RaisePropertyChanged("Bezeichnung");
            }
        }

        private long? _FirmenInfoID;
        /// <summary>
        /// Nullable, and unlike the foreign keys in Bestellung it has no Relation attribute.
        /// </summary>
        [Mappable("FirmenInfo")]
        public long? FirmenInfoID
        {
            get
            {
                return this._FirmenInfoID;
            }
            set
            {
                this._FirmenInfoID = value;
                this.RaisePropertyChanged("FirmenInfoID");
            }
        }

        /// <summary>
        /// Overridden to give the column name idDruckFormular and to serialize the ID as an XML
        /// attribute. The value is kept in the base class.
        /// </summary>
        [XmlAttribute, Mappable("idDruckFormular")]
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

        private string _Inhalt;
        [Mappable("Inhalt")]
        public string Inhalt
        {
            get
            {
                return this._Inhalt;
            }
            set
            {
                this._Inhalt = value;
                this.RaisePropertyChanged("Inhalt");
            }
        }

        private DruckInhaltType _InhalTyp;
        /// <summary>
        /// The property and its column share the spelling InhalTyp, so a rename must change both.
        /// </summary>
        [XmlAttribute, Mappable("InhalTyp")]
        public DruckInhaltType InhalTyp
        {
            get
            {
                return this._InhalTyp;
            }
            set
            {
                this._InhalTyp = value;
                this.RaisePropertyChanged("InhalTyp");
            }
        }

        private bool _IsPredefinedForm;
        [Mappable("IsPredefinedForm")]
        public bool IsPredefinedForm
        {
            get
            {
                return this._IsPredefinedForm;
            }
            set
            {
                this._IsPredefinedForm = value;
                this.RaisePropertyChanged("IsPredefinedForm");
            }
        }
    }
}
