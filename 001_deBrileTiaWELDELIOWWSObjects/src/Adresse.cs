/*
 * Defines the address models that the attribute mapper reads and writes. PersonenAdresseBase is a
 * row of its own table and carries customer and supplier references. PersonenAdresse adds a
 * country name that is only read in. Adresse holds the same address fields under Adresse-prefixed
 * column names and has no table name of its own. In each of them, every address field setter
 * stores the value, raises a change notification and clears the cached FullAddress, so the next
 * read rebuilds it with BuildAddressString. Adresse.Getter lets an owner accept any IAdresse but
 * always hand out an Adresse.
 */
using System.ComponentModel;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;

namespace de.BrileTia.WELDELIO.WWS.Objects {
    [TableName("PersonenAdresse")]
    public class PersonenAdresseBase : MappableObjectIDLieferantKundeRefernez, IAdresse {
        /// <summary>
        /// The key is overridden only to give it the column name idPersonenAdresse; the value is
        /// still stored by the base class.
        /// </summary>
        [Mappable("idPersonenAdresse")]
        public override long ID {
            get => base.ID;
            set => base.ID = value;
        }

        [Mappable("Bezeichnung", MaxStringLength = 45)]
        public string Bezeichnung {
            get
            {
                // With no explicit value, the first non-null of Name1, Name2, Name3 and Strasse is
                // stored: Name1 null and Name2 "Lager" give "Lager". Because the result is stored,
                // later edits to those fields do not change it. An empty string counts as a value,
                // and if all four are null the getter returns null and tries again on the next
                // read.
                if (_Bezeichnung is null)
                    _Bezeichnung = Name1 ?? Name2 ?? Name3 ?? Strasse;

                return _Bezeichnung;
            }
            set
            {
                _Bezeichnung = value;
                RaisePropertyChanged();
            }
        }
        private string _Bezeichnung;

        [NoCopy]
        public string FullAddress
        {
            get
            {
                // Built on first read and then cached until an address field changes. NoCopy leaves
                // the cached text out when the object is copied.
                if (_FullAddress is null)
                    _FullAddress = this.BuildAddressString();

                return _FullAddress;
            }
            protected set
            {
                _FullAddress = value;
                RaisePropertyChanged();
            }
        }
        private string _FullAddress;

        /// <summary>
        /// Relation ties the stored country value to the Kuerzel column of Land rather than to an
        /// ID.
        /// </summary>
        [Mappable("Land"), Relation(typeof(Land), "Kuerzel")]
        public string Land
        {
            get => _Land;
            set
            {
                _Land = value;
                RaisePropertyChanged();
                // Assigning null goes through the protected setter, which drops the cached text
                // and raises a notification of its own; the other address setters repeat this
                // step.
                FullAddress = null;
            }
        }
        private string _Land;

        [Mappable("Name1", MaxStringLength = 45)]
        public string Name1
        {
            get => _Name1;
            set
            {
                _Name1 = value;
                RaisePropertyChanged();
                FullAddress = null;
            }
        }
        private string _Name1;

        [Mappable("Name2", MaxStringLength = 45)]
        public string Name2
        {
            get => _Name2;
            set
            {
                _Name2 = value;
                RaisePropertyChanged();
                FullAddress = null;
            }
        }
        private string _Name2;

        [Mappable("Name3", MaxStringLength = 45)]
        public string Name3
        {
            get => _Name3;
            set
            {
                _Name3 = value;
                RaisePropertyChanged();
                FullAddress = null;
            }
        }
        private string _Name3;

        [Mappable("Ort", MaxStringLength = 45)]
        public string Ort
        {
            get => _Ort;
            set
            {
                _Ort = value;
                RaisePropertyChanged();
                FullAddress = null;
            }
        }
        private string _Ort;

        /// <summary>
        /// PLZ allows 8 characters, against 45 for the other text columns.
        /// </summary>
        [Mappable("PLZ", MaxStringLength = 8)]
        public string PLZ
        {
            get => _PLZ;
            set
            {
                _PLZ = value;
                RaisePropertyChanged();
                FullAddress = null;
            }
        }
        private string _PLZ;

        [Mappable("Strasse", MaxStringLength = 45)]
        public string Strasse
        {
            get => _Strasse;
            set
            {
                _Strasse = value;
                RaisePropertyChanged();
                FullAddress = null;
            }
        }
        private string _Strasse;

        /// <summary>
        /// Builds one SQL builder Field per mapped field name that GetFields reports for
        /// PersonenAdresseBase. Because the type argument is fixed, fields added by subclasses,
        /// such as LandName, are not included.
        /// </summary>
        public static FieldCollection GetAllMappablefieldsAsSQLBuilderField()
        {
            var fields = new FieldCollection();

            foreach (var info in Core.Mapper.MappableObject.GetFields<PersonenAdresseBase>())
                fields.Add(new Field(info.Name));

            return fields;
        }

        /// <summary>
        /// Builds the text anew on every call instead of reading the FullAddress cache.
        /// </summary>
        public override string ToString()
        {
            return this.BuildAddressString();
        }
    }

    public class PersonenAdresse : PersonenAdresseBase {
        /// <summary>
        /// Direction ToObject maps this column only from the source into the object.
        /// </summary>
        [Mappable("LandName", Direction = MapDirection.ToObject)]
        public string LandName {
            get => _LandName;
            set
            {
                _LandName = value;
                RaisePropertyChanged();
            }
        }
        private string _LandName;
    }

    public class Adresse : MappableWWSObject, IAdresse {
        [NoCopy]
        public string FullAddress
        {
            get
            {
                if (_FullAddress is null)
                    _FullAddress = this.BuildAddressString();

                return _FullAddress;
            }
            protected set
            {
                _FullAddress = value;
                RaisePropertyChanged();
            }
        }
        private string _FullAddress;

        public bool IsEmpty => this.IsEmpty();

        [Mappable("AdresseLand")]
        public string Land
        {
            get => _Land;
            set
            {
                _Land = value;
                RaisePropertyChanged();
                FullAddress = null;
            }
        }
        private string _Land;

        [Mappable("AdresseName1")]
        public string Name1
        {
            get => _Name1;
            set
            {
                _Name1 = value;
                RaisePropertyChanged();
                FullAddress = null;
            }
        }
        private string _Name1;

        [Mappable("AdresseName2")]
        public string Name2
        {
            get => _Name2;
            set
            {
                _Name2 = value;
                RaisePropertyChanged();
                FullAddress = null;
            }
        }
        private string _Name2;

        [Mappable("AdresseName3")]
        public string Name3
        {
            get => _Name3;
            set
            {
                _Name3 = value;
                RaisePropertyChanged();
                FullAddress = null;
            }
        }
        private string _Name3;

        [Mappable("AdresseOrt")]
        public string Ort
        {
            get => _Ort;
            set
            {
                _Ort = value;
                RaisePropertyChanged();
                FullAddress = null;
            }
        }
        private string _Ort;

        [Mappable("AdressePLZ", MaxStringLength = 8)]
        public string PLZ
        {
            get => _PLZ;
            set
            {
                _PLZ = value;
                RaisePropertyChanged();
                FullAddress = null;
            }
        }
        private string _PLZ;

        [Mappable("AdresseStrasse")]
        public string Strasse
        {
            get => _Strasse;
            set
            {
                _Strasse = value;
                RaisePropertyChanged();
                FullAddress = null;
            }
        }
        private string _Strasse;

        public static FieldCollection GetAllMappablefieldsAsSQLBuilderField()
        {
            var fields = new FieldCollection();

            foreach (var info in Core.Mapper.MappableObject.GetFields<Adresse>())
                fields.Add(new Field(info.Name));

            return fields;
        }

        /// <summary>
        /// Fixes the owner's backing field in place through ref. Null becomes a new empty Adresse.
        /// Any other IAdresse type is replaced by a new Adresse that CopyAdresseTo fills, so after
        /// the call the field holds an Adresse. For example, a PersonenAdresse given to an owner is
        /// swapped out on the next read. From then on, edits made through the returned object do
        /// not reach that PersonenAdresse, and the swap raises no change notification.
        /// </summary>
        public static Objects.IAdresse Getter(ref IAdresse addr)
        {
            if (addr is null)
                addr = new Adresse();
            else if(!(addr is Adresse))
            {
                var a = new Adresse();
                addr.CopyAdresseTo(a);
                addr = a;
            }

            return addr;
        }

        public override string ToString()
        {
            return this.BuildAddressString();
        }
    }
}
