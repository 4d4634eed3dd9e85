/*
 * Abstract base for person records mapped through MappableObjectID. It holds name, free text,
 * website, payment condition, a default address ID and the default address values. Map runs the
 * base column mapping and then maps StandartAdresseValues from the same source, so the address
 * values come from the same row. GetStaticPerson builds a placeholder message item of any concrete
 * subclass.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public abstract class Person : MappableObjectID
    {
        #region Fields

        private string _Freitext;

        private string _Name;

        /// <summary>
        /// Address ID only; this class does not keep it in sync with StandartAdresseValues.
        /// </summary>
        private long? _Standartadresse;

        private PersonenAdresse _StandartAdresseValues;

        private string _Webseite;

        /// <summary>
        /// Holds a ZahlungsBedingung Kuerzel. MessageItemIgnore makes InitAsMessageItem skip it, so
        /// message items leave it unset instead of filling in the message text.
        /// </summary>
        private string _ZahlungsBedingung;

        #endregion Fields

        #region Properties

        [Mappable(nameof(Freitext))]
        public string Freitext
        {
            get => this._Freitext;
            set
            {
                this._Freitext = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Limited to 45 characters through MaxStringLength.
        /// </summary>
        [Mappable(nameof(Name), MaxStringLength = 45)]
        public string Name
        {
            get => this._Name;
            set
            {
                this._Name = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// ID - Adresse (Default Rechnungsadresse)
        /// </summary>
        [Mappable(nameof(Standartadresse))]
        public long? Standartadresse
        {
            get => this._Standartadresse;
            set
            {
                this._Standartadresse = value;
                this.RaisePropertyChanged();
            }
        }

        public PersonenAdresse StandartAdresseValues
        {
            // Created lazily so Map and callers never see null; this creation raises no change
            // notice.
            get => this._StandartAdresseValues ?? (this._StandartAdresseValues = new PersonenAdresse());
            set
            {
                this._StandartAdresseValues = value;
                this.RaisePropertyChanged();
            }
        }

        [Mappable(nameof(Webseite), MaxStringLength = 128)]
        public string Webseite
        {
            get => this._Webseite;
            set
            {
                this._Webseite = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Zahlungsbedingung (Relation=>ZahlungsBedingung)
        /// </summary>
        [Mappable(nameof(ZahlungsBedingung))]
        [Relation(typeof(ZahlungsBedingung), "Kuerzel")]
        [MessageItemIgnore]
        public string ZahlungsBedingung
        {
            get => this._ZahlungsBedingung;
            set
            {
                this._ZahlungsBedingung = value;
                this.RaisePropertyChanged();
            }
        }

        #endregion Properties

        #region Methods

        public static T GetStaticPerson<T>() where T : Person
        {
            // GetMessageItem needs a public parameterless constructor on T. It fills every
            // writable string property not marked MessageItemIgnore with the table name and flags
            // the item as a message item.
            var result = MappableWWSObject.GetMessageItem<T>(MappableObject.GetTableName<T>());
            // Overwritten after the message fill, so Name alone differs from the other string
            // properties.
            result.Name = "AUTO GENERATED";
            return result;
        }

        public override void Map(ColumnValueSource source, MapConversionFlags flags)
        {
            base.Map(source, flags);

            // Runs after the base mapping; the getter creates the address object if needed, and it
            // is filled from the same source and flags.
            this.StandartAdresseValues.Map(source, flags);
        }

        #endregion Methods
    }
}
