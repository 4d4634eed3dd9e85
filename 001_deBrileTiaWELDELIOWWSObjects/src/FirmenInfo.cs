/*
 * Adds a read-only ZuschlagName to company info, filled from the query's ZuschalgName column,
 * whose spelling differs from the property name.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class FirmenInfo : FirmenInfoBase
    {
        private string _ZuschlagName;
        [Mappable("ZuschalgName", Direction = MapDirection.ToObject)]
        public string ZuschlagName
        {
            get
            {
                return this._ZuschlagName;
            }
            set
            {
                this._ZuschlagName = value;
                this.RaisePropertyChanged("ZuschlagName");
            }
        }
    }
}
