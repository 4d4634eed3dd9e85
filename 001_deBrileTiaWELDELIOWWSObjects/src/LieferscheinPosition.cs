/*
 * Adds article data to a delivery note position: article name, article ID, part marking, supply
 * number, maximum quantity and unit name. Every property added here is mapped with Direction =
 * ToObject. They are filled when a result set supplies those columns and are never written back
 * when the position is saved. The stored position fields come from LieferscheinPositionBase.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class LieferscheinPosition : LieferscheinPositionBase, IArtikelInfo
    {
        #region Fields

        private string _ArtikelBezeichnung;

        private long _ArtikelID;

        private string _ArtikelTeilekennzeichnung;

        private string _ArtikelVersorgungsnumer;

        private int _MengeMax;

        private string _MengeneinheitBezeichnung;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The column names such as "ARtBez" are used exactly as written; a result set must supply
        /// them under these names for the value to be filled.
        /// </summary>
        [Mappable("ARtBez", Direction = MapDirection.ToObject)]
        public string ArtikelBezeichnung
        {
            get => this._ArtikelBezeichnung;
            set
            {
                this._ArtikelBezeichnung = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Filled from the column "Artikel"; read-only like the other article fields.
        /// </summary>
        [Mappable(nameof(Artikel), Direction = MapDirection.ToObject)]
        public long ArtikelID
        {
            get => this._ArtikelID;
            set
            {
                this._ArtikelID = value;
                this.RaisePropertyChanged();
            }
        }

        [Mappable("ARtTKZ", Direction = MapDirection.ToObject)]
        public string ArtikelTeilekennzeichnung
        {
            get => this._ArtikelTeilekennzeichnung;
            set
            {
                this._ArtikelTeilekennzeichnung = value;
                this.RaisePropertyChanged();
            }
        }

        [Mappable("ARtVNum", Direction = MapDirection.ToObject)]
        public string ArtikelVersorgungsnumer
        {
            get => this._ArtikelVersorgungsnumer;
            set
            {
                this._ArtikelVersorgungsnumer = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// FallbackValueIfNull = 0 turns a NULL column into 0, because the int property cannot hold
        /// null.
        /// </summary>
        [Mappable(nameof(MengeMax), Direction = MapDirection.ToObject, FallbackValueIfNull = 0)]
        public int MengeMax
        {
            get => this._MengeMax;
            set
            {
                this._MengeMax = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Unit name read from the result set, while the unit ID itself is the stored
        /// MengeneinheitID of the base class.
        /// </summary>
        [Mappable(nameof(MengeneinheitBezeichnung), Direction = MapDirection.ToObject)]
        public string MengeneinheitBezeichnung
        {
            get => this._MengeneinheitBezeichnung;
            set
            {
                this._MengeneinheitBezeichnung = value;
                this.RaisePropertyChanged();
            }
        }

        #endregion Properties
    }
}
