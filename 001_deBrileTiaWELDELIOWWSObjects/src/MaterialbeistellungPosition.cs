/*
 * Adds article, quantity-unit and tool display values to the stored position fields of
 * MaterialbeistellungPositionBase. Each one is mapped with Direction = MapDirection.ToObject, and
 * each setter raises PropertyChanged with the property's own name. The class also names
 * IArtikelInfo and IMappable among its interfaces.
 */
using de.BrileTia.Core.Mapper;
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class MaterialbeistellungPosition : MaterialbeistellungPositionBase, IArtikelInfo, IMappable
    {
        /// <summary>
        /// Die Beschreibung im Formular
        /// </summary>
        private String _ArtikelBezeichnung;
        /// <summary>
        /// Beschreibung des Artikels
        /// </summary>
        [Mappable(Direction = MapDirection.ToObject)]
        public String ArtikelBezeichnung
        {
            // The Mappable attribute above gives no column name, unlike nameof(ArtikelID) on
            // ArtikelID, so the column name is left to the mapper.
            get
            {
                return _ArtikelBezeichnung;
            }
            set
            {
                _ArtikelBezeichnung = value;
                RaisePropertyChanged(nameof(ArtikelBezeichnung));
            }
        }

        /// <summary>
        /// The article key is a non-nullable long, so it reads 0 until a value is assigned or
        /// mapped.
        /// </summary>
        private long _ArtikelID;
        /// <summary>
        /// nameof gives the explicit column name ArtikelID.
        /// </summary>
        [Mappable(nameof(ArtikelID), Direction = MapDirection.ToObject)]
        public long ArtikelID
        {
            get
            {
                return _ArtikelID;
            }

            set
            {
                _ArtikelID = value;
                RaisePropertyChanged(nameof(ArtikelID));
            }
        }

        private String _ArtikelTeilekennzeichnung;
        /// <summary>
        /// Die Teilekennzeichnung eines Artikels
        /// </summary>
        [Mappable(Direction = MapDirection.ToObject)]
        public String ArtikelTeilekennzeichnung
        {
            get
            {
                return _ArtikelTeilekennzeichnung;
            }
            set
            {
                _ArtikelTeilekennzeichnung = value;
                RaisePropertyChanged(nameof(ArtikelTeilekennzeichnung));
            }
        }

        private String _ArtikelVersorgungsnumer;
        /// <summary>
        /// Die Versorgungsnummer eines Artikels
        /// </summary>
        [Mappable(Direction = MapDirection.ToObject)]
        public String ArtikelVersorgungsnumer
        {
            get
            {
                return _ArtikelVersorgungsnumer;
            }
            set
            {
                _ArtikelVersorgungsnumer = value;
                RaisePropertyChanged(nameof(ArtikelVersorgungsnumer));
            }
        }

        /// <summary>
        /// The maximum requested quantity is an int. Unlike Menge in MengePositionBase it is not
        /// virtual, and it is mapped only ToObject.
        /// </summary>
        private int _MengeMax;
        /// <summary>
        /// Maximal angefragte Menge
        /// </summary>
        [Mappable(nameof(MengeMax), Direction = MapDirection.ToObject)]
        public int MengeMax
        {
            get
            {
                return _MengeMax;
            }
            set
            {
                // Like every setter here, it raises PropertyChanged on each assignment, even when
                // the value does not change.
                _MengeMax = value;
                RaisePropertyChanged(nameof(MengeMax));
            }
        }

        /// <summary>
        /// Die Bezeichnung der <see cref="Mengeneinheit"/>
        /// </summary>
        private String _MengeneinheitBezeichnung;
        /// <summary>
        /// Bezeichnung Mengeneinheit
        /// </summary>
        [Mappable(nameof(MengeneinheitBezeichnung), Direction = MapDirection.ToObject)]
        public String MengeneinheitBezeichnung
        {
            get
            {
                return _MengeneinheitBezeichnung;
            }
            set
            {
                _MengeneinheitBezeichnung = value;
                RaisePropertyChanged(nameof(MengeneinheitBezeichnung));
            }
        }

        /// <summary>
        /// This is the display counterpart of the nullable WerkzeugID key declared in
        /// MaterialbeistellungPositionBase.
        /// </summary>
        private string _Werkzeugname;
        /// <summary>
        /// De Name des Werkzeuges für die Anzeige in der Liste
        /// </summary>
        [Mappable(nameof(Werkzeugname), Direction = MapDirection.ToObject)]
        public string Werkzeugname
        {
            get
            {
                return _Werkzeugname;
            }
            set
            {
                _Werkzeugname = value;
                RaisePropertyChanged(nameof(Werkzeugname));
            }
        }
    }
}
