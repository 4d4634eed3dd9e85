using de.BrileTia.Core.Mapper;
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Stellt eine Materialbeistellung dar
    /// </summary>
    public class Materialbeistellung : MaterialbeistellungBase
    {
        #region View
        /// <summary>
        /// View values: the ToObject direction keeps them out of the Materialbeistellung
        /// table values and lets them be filled from joined columns.
        /// </summary>
        private long? _AngebotAuftragNummer;
        /// <summary>
        /// Die Nummer des Auftrages oder des Angebots
        /// </summary>
        [Mappable(nameof(AngebotAuftragNummer), Direction = MapDirection.ToObject)]
        public long? AngebotAuftragNummer
        {
            get
            {
                return _AngebotAuftragNummer;
            }
            set
            {
                _AngebotAuftragNummer = value;
                RaisePropertyChanged(nameof(AngebotAuftragNummer));
            }
        }


        /// <summary>
        /// Filled from the joined supplier name, not stored on the Materialbeistellung record.
        /// </summary>
        private String _LieferantName;
        /// <summary>
        /// Der Name des Lieferanten
        /// </summary>
        [Mappable(nameof(LieferantName), Direction = MapDirection.ToObject)]
        public String LieferantName
        {
            get
            {
                return _LieferantName;
            }
            set
            {
                _LieferantName = value;
                RaisePropertyChanged(nameof(LieferantName));
            }
        }
        #endregion
    }
}
