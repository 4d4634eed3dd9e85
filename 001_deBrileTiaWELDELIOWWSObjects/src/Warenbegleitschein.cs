using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Docket with read-only data of its order line: the article, the order and its number.
    /// </summary>
    public class Warenbegleitschein : WarenbegleitscheinBase, IArtikelInfo
    {
        [Mappable("AngebotAuftragNummer", Direction = MapDirection.ToObject)]
        public long? AngebotAuftragNummer
        {
            get => _AngebotAuftragNummer;
            set
            {
                _AngebotAuftragNummer = value;
                RaisePropertyChanged();
            }
        }
        private long? _AngebotAuftragNummer;

        [Mappable("ArtikelBezeichnung", Direction = MapDirection.ToObject)]
        public string ArtikelBezeichnung
        {
            get => _ArtikelBezeichnung;
            set
            {
                _ArtikelBezeichnung = value;
                RaisePropertyChanged();
            }
        }
        private string _ArtikelBezeichnung;

        [Mappable("ArtikelID", Direction = MapDirection.ToObject)]
        public long ArtikelID
        {
            get => _ArtikelID;
            set
            {
                _ArtikelID = value;
                RaisePropertyChanged();
            }
        }
        private long _ArtikelID;

        [Mappable("ArtikelTeilekennzeichnung", Direction = MapDirection.ToObject)]
        public string ArtikelTeilekennzeichnung
        {
            get => _ArtikelTeilekennzeichnung;
            set
            {
                _ArtikelTeilekennzeichnung = value;
                RaisePropertyChanged();
            }
        }
        private string _ArtikelTeilekennzeichnung;

        [Mappable("ArtikelVersorgungsnumer", Direction = MapDirection.ToObject)]
        public string ArtikelVersorgungsnumer
        {
            get => _ArtikelVersorgungsnumer;
            set
            {
                _ArtikelVersorgungsnumer = value;
                RaisePropertyChanged();
            }
        }
        private string _ArtikelVersorgungsnumer;

        [Mappable("AuftragID", Direction = MapDirection.ToObject)]
        public long? AuftragID
        {
            get => _AuftragID;
            set
            {
                _AuftragID = value;
                RaisePropertyChanged();
            }
        }
        private long? _AuftragID;
    }
}
