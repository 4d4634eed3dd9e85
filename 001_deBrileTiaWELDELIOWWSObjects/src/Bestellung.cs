/*
 * Adds two display-only columns to a purchase order: the number of the linked quote or order and
 * the supplier's name. Both are filled from query results only, never written back, and each
 * setter raises its own change notification.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class Bestellung : BestellungBase
    {
        private long? _AngebotAuftragNummer;
        [Mappable("AngebotAuftragNummer", Direction = MapDirection.ToObject)]
        public long? AngebotAuftragNummer
        {
            get
            {
                return _AngebotAuftragNummer;
            }
            set
            {
                _AngebotAuftragNummer = value;
                RaisePropertyChanged("AngebotAuftragNummer");
            }
        }

        private string _LieferantName;
        [Mappable("LieferantName", Direction = MapDirection.ToObject)]
        public string LieferantName
        {
            get
            {
                return _LieferantName;
            }
            set
            {
                _LieferantName = value;
                RaisePropertyChanged("LieferantName");
            }
        }
    }
}
