/*
 * Abstract ID-keyed base that adds two optional references, KundenID to Kunde and LieferantenID to
 * Lieferant. Each is a nullable ID that raises a change notification when set, and
 * PersonenAdresseBase builds on this class.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects {
    public abstract class MappableObjectIDLieferantKundeRefernez : MappableObjectID {
        [Mappable("idKunde"), Relation(typeof(Kunde), nameof(ID))]
        public long? KundenID {
            get => _KundenID;
            set
            {
                _KundenID = value;
                RaisePropertyChanged();
            }
        }
        private long? _KundenID;

        [Mappable("idLieferant"), Relation(typeof(Lieferant), nameof(ID))]
        public long? LieferantenID {
            get => _LieferantenID;
            set
            {
                _LieferantenID = value;
                RaisePropertyChanged();
            }
        }
        private long? _LieferantenID;
    }
}
