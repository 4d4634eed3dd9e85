using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Offer with read-only view data: contact and customer names, the number of supplier
    /// inquiries and the position counts.
    /// </summary>
    public class Angebot : AngebotBase, IHavePositionCountInfo, IHaveStatus<AngebotStatus>
    {
        [Mappable("AnsprechpartnerBezeichnung", Direction = MapDirection.ToObject)]
        public string AnsprechpartnerBezeichnung
        {
            get => _AnsprechpartnerBezeichnung;
            set
            {
                _AnsprechpartnerBezeichnung = value;
                RaisePropertyChanged();
            }
        }
        private string _AnsprechpartnerBezeichnung;

        [Mappable("KundenName", Direction = MapDirection.ToObject)]
        public string KundenName
        {
            get => _KundenName;
            set
            {
                _KundenName = value;
                RaisePropertyChanged();
            }
        }
        private string _KundenName;

        [Mappable("LieferantenAnfragenAnzahl", Direction = MapDirection.ToObject)]
        public long LieferantenAnfragenAnzahl
        {
            get => _LieferantenAnfragenAnzahl;
            set
            {
                _LieferantenAnfragenAnzahl = value;
                RaisePropertyChanged();
            }
        }
        private long _LieferantenAnfragenAnzahl;

        [Mappable("PositionCountChildPositions", Direction = MapDirection.ToObject)]
        public long PositionCountChildPositions
        {
            get => _PositionCountChildPositions;
            set
            {
                _PositionCountChildPositions = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(PositionCountTotal));
            }
        }
        private long _PositionCountChildPositions;

        [Mappable("PositionCountMainPositions", Direction = MapDirection.ToObject)]
        public long PositionCountMainPositions
        {
            get => _PositionCountMainPositions;
            set
            {
                _PositionCountMainPositions = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(PositionCountTotal));
            }
        }
        private long _PositionCountMainPositions;

        public long PositionCountTotal => PositionCountMainPositions + PositionCountChildPositions;

        /// <summary>
        /// True for an offer with no customer, no text, no address and no positions.
        /// </summary>
        public bool IsEmpty => KundeID == null && string.IsNullOrEmpty(Freitext) && (Adresse == null || Adresse.IsEmpty()) && PositionCountTotal == 0;
    }
}
