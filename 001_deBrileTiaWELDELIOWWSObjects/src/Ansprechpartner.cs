using de.BrileTia.Core.Mapper;
using System.Diagnostics;
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Dieses Objekt dient zur Ablage von Ansprechpartner. Diese können mit Lieferanten oder Kunden verknüpft werden.
    /// </summary>
    [TableName("Ansprechpartner")]
    [DebuggerDisplay("ID={ID}; Bezeichnung={Bezeichnung}")]
	public class Ansprechpartner : MappableObjectIDLieferantKundeRefernez
	{
		/// <summary>
		/// Firma (wenn kein kunde)
        /// Ich Weiß nicht welches Sinnvoller ist, aber da beides existiert, bietet sich ein Zusatzfeld an. 
		/// </summary>
		private string _Bezeichnung;

        private string _EMail;

        private string _Fax;

		private string _Mobil;

		private string _Name;

        private string _Telefon;

        /// <summary>
        /// Gets or sets the bezeichnung.
        /// </summary>
        /// <value>The bezeichnung.</value>
        [Mappable("Bezeichnung")]
		public string Bezeichnung
		{
			get
			{
				return _Bezeichnung;
			}
			set
			{
				_Bezeichnung = value;
				// Each setter raises PropertyChanged with the property's own name; the strings
				// must match the property names or bound views stop updating.
				RaisePropertyChanged("Bezeichnung");
			}
		}

        /// <summary>
        /// Gets or sets the e mail.
        /// </summary>
        /// <value>The e mail.</value>
        [Mappable("EMail")]
		public string EMail
		{
			get
			{
				return _EMail;
			}
			set
			{
				_EMail = value;
                RaisePropertyChanged("EMail");
			}
		}

        /// <summary>
        /// Gets or sets the fax.
        /// </summary>
        /// <value>The fax.</value>
        [Mappable("Fax")]
		public string Fax
		{
			get
			{
				return _Fax;
			}
			set
			{
				_Fax = value;
				RaisePropertyChanged("Fax");
			}
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [Mappable("idAnsprechpartner")]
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
        /// Gets or sets the mobil.
        /// </summary>
        /// <value>The mobil.</value>
        [Mappable("Mobil")]
		public string Mobil
		{
			get
			{
				return _Mobil;
			}
			set
			{
				_Mobil = value;
				RaisePropertyChanged("Mobil");
			}
		}

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [Mappable("Name")]
		public string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				_Name = value;
				RaisePropertyChanged("Name");
			}
		}

        /// <summary>
        /// Gets or sets the telefon.
        /// </summary>
        /// <value>The telefon.</value>
        [Mappable("Telefon")]
		public string Telefon
		{
			get
			{
				return _Telefon;
			}
			set
			{
				_Telefon = value;
				RaisePropertyChanged("Telefon");
			}
		}

	}
}
