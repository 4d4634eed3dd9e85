/*
 * Adds read-only article and lookup texts to a purchase order line for display. These are the
 * article designation, part code, supply number, quality-check short description and unit name.
 * All five are filled from query results only and never written back.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class BestellungPosition : BestellungPositionBase, IArtikelInfo, IMappable
    {
        private string _ArtikelBezeichnung;
        /// <summary>
        /// The result column name ARtBez differs from the property name. The mapper matches on this
        /// string.
        /// </summary>
        [Mappable("ARtBez", Direction = MapDirection.ToObject)]
        public string ArtikelBezeichnung
        {
            get
            {
                return this._ArtikelBezeichnung;
            }
            set
            {
                this._ArtikelBezeichnung = value;
                this.RaisePropertyChanged("ArtikelBezeichnung");
            }
        }

        private string _ArtikelTeilekennzeichnung;
        /// <summary>
        /// Mapped from the result column ARtTKZ.
        /// </summary>
        [Mappable("ARtTKZ", Direction = MapDirection.ToObject)]
        public string ArtikelTeilekennzeichnung
        {
            get
            {
                return this._ArtikelTeilekennzeichnung;
            }
            set
            {
                this._ArtikelTeilekennzeichnung = value;
                this.RaisePropertyChanged("ArtikelTeilekennzeichnung");
            }
        }

        private string _ArtikelVersorgungsnumer;
        /// <summary>
        /// Mapped from the result column ARtVNum.
        /// </summary>
        [Mappable("ARtVNum", Direction = MapDirection.ToObject)]
        public string ArtikelVersorgungsnumer
        {
            get
            {
                return this._ArtikelVersorgungsnumer;
            }
            set
            {
                this._ArtikelVersorgungsnumer = value;
                this.RaisePropertyChanged("ArtikelVersorgungsnumer");
            }
        }

        private string _GutePruefeungKurzbeschreibung;
        /// <summary>
        /// Filled from the query under the same name; this class has no setter logic beyond
        /// notification.
        /// </summary>
        [Mappable("GutePruefeungKurzbeschreibung", Direction = MapDirection.ToObject)]
        public string GutePruefeungKurzbeschreibung
        {
            get
            {
                return this._GutePruefeungKurzbeschreibung;
            }
            set
            {
                this._GutePruefeungKurzbeschreibung = value;
                this.RaisePropertyChanged("GutePruefeungKurzbeschreibung");
            }
        }

        private string _MengeneinheitBezeichnung;
        [Mappable("MengeneinheitBezeichnung", Direction = MapDirection.ToObject)]
        public string MengeneinheitBezeichnung
        {
            get
            {
                return this._MengeneinheitBezeichnung;
            }
            set
            {
                this._MengeneinheitBezeichnung = value;
                this.RaisePropertyChanged("MengeneinheitBezeichnung");
            }
        }
    }
}
