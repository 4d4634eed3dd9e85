using System;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Offer record in table Angebot.
    /// </summary>
    [TableName("Angebot")]
    public class AngebotBase : AngebotAuftragBase
    {
        [Mappable("AnfrageDatum")]
        public DateTime AnfrageDatum
        {
            get => _AnfrageDatum;
            set
            {
                _AnfrageDatum = value;
                RaisePropertyChanged();
            }
        }
        private DateTime _AnfrageDatum;

        [Mappable("ErfassungsDatum")]
        public DateTime ErfassungsDatum
        {
            get => _ErfassungsDatum;
            set
            {
                _ErfassungsDatum = value;
                RaisePropertyChanged();
            }
        }
        private DateTime _ErfassungsDatum;

        [Mappable("GueltigBis")]
        public DateTime? GueltigBis
        {
            get => _GueltigBis;
            set
            {
                _GueltigBis = value;
                RaisePropertyChanged();
            }
        }
        private DateTime? _GueltigBis;

        [Mappable("idAngebot")]
        public override long ID
        {
            get => base.ID;
            set => base.ID = value;
        }

        /// <summary>
        /// Unlike an order, an offer can exist before its customer is chosen.
        /// </summary>
        [Mappable("Kunde"), Relation(typeof(Kunde), nameof(ID))]
        public long? KundeID
        {
            get => _KundeID;
            set
            {
                _KundeID = value;
                RaisePropertyChanged();
            }
        }
        private long? _KundeID;

        [Mappable("Angebotsstatus")]
        public AngebotStatus Status
        {
            get => _Status;
            set
            {
                _Status = value;
                RaisePropertyChanged();
            }
        }
        private AngebotStatus _Status;
    }
}
