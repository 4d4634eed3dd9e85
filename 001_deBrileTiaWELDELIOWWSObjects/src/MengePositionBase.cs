/*
 * Abstract base, extending PositionBase, for positions that carry an article quantity and point
 * back to a position of an offer or order. MaterialbeistellungPositionBase inherits from it.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public abstract class MengePositionBase : PositionBase
    {
        /// <summary>
        /// Column AngebotAuftragPosition, which the Relation attribute links to
        /// AngebotAuftragPositionBase.ID. As a long it is 0 until set.
        /// </summary>
        private long _AngebotAuftragPositionID;
        /// <summary>
        /// Die zugehörige <see cref="AngebotAuftragPositionBase"/>
        /// </summary>
        [Mappable("AngebotAuftragPosition")]
        [Relation(typeof(AngebotAuftragPositionBase), nameof(AngebotAuftragPositionBase.ID))]
        public long AngebotAuftragPositionID
        {
            get
            {
                return _AngebotAuftragPositionID;
            }
            set
            {
                _AngebotAuftragPositionID = value;
                RaisePropertyChanged(nameof(AngebotAuftragPositionID));
            }

        }

        /// <summary>
        /// Virtual, so derived positions can override the quantity property.
        /// </summary>
        private int _Menge;
        /// <summary>
        /// Die Menge an Artikeln
        /// </summary>
        [Mappable(nameof(Menge))]
        public virtual int Menge
        {
            get
            {
                return _Menge;
            }
            set
            {
                _Menge = value;
                RaisePropertyChanged(nameof(Menge));
            }
        }
    }
}
