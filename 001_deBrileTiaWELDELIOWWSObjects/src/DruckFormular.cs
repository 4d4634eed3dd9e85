/*
 * Adds two display-only texts to a print form, the attachment's name and the company's name. Both
 * are read from query results and never written back.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class DruckFormular : DruckFormularBase
    {
        private string _AnhangName;
        [Mappable("AnhangName", Direction = MapDirection.ToObject)]
        public string AnhangName
        {
            get
            {
                return this._AnhangName;
            }
            set
            {
                this._AnhangName = value;
                this.RaisePropertyChanged("AnhangName");
            }
        }

        private string _FirmaName;
        [Mappable("FirmaName", Direction = MapDirection.ToObject)]
        public string FirmaName
        {
            get
            {
                return this._FirmaName;
            }
            set
            {
                this._FirmaName = value;
                this.RaisePropertyChanged("FirmaName");
            }
        }
    }
}
