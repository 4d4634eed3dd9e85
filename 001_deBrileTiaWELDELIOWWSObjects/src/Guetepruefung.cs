/*
 * Maps a quality-check entry with its designation, text and ID column idGuetepruefung. It raises
 * change notifications through the base class's RaisePropertyChanged and lists
 * INotifyPropertyChanged among its interfaces. Each setter announces only its own property.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class Guetepruefung : MappableObjectID, IBezeichnungBeschreibung, System.ComponentModel.INotifyPropertyChanged
    {
        private string _Bezeichnung;
        [Mappable("Bezeichnung")]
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

        /// <summary>
        /// Overridden only to attach the column name idGuetepruefung. The value itself is stored in
        /// the base class.
        /// </summary>
        [Mappable("idGuetepruefung")]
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

        private string _Text;
        [Mappable("Text")]
        public string Text
        {
            get
            {
                return this._Text;
            }
            set
            {
                this._Text = value;
                this.RaisePropertyChanged("Text");
            }
        }
    }
}
