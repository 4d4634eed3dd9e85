using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Line item of an offer or order, with the read-only names of its article and supplier.
    /// </summary>
    public class AngebotAuftragPosition : AngebotAuftragPositionBase, IArtikelInfo
    {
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

        [Mappable("LieferantName", Direction = MapDirection.ToObject)]
        public string LieferantName
        {
            get => _LieferantName;
            set
            {
                _LieferantName = value;
                RaisePropertyChanged();
            }
        }
        private string _LieferantName;

        /// <summary>
        /// Set when supplier inquiries exist for the line.
        /// </summary>
        [Mappable("LieferantenanfragenGestellt")]
        public bool LieferantenanfragenGestellt
        {
            get => _LieferantenanfragenGestellt;
            set
            {
                _LieferantenanfragenGestellt = value;
                RaisePropertyChanged();
            }
        }
        private bool _LieferantenanfragenGestellt;

        /// <summary>
        /// Selects the lines whose property nameofProperty equals value, with their calculation
        /// and the names of their article and supplier.
        /// </summary>
        public static SelectBuilder SelectAllCommandWhereFilter(string nameofProperty, long value)
        {
            return new SelectBuilder()
            {
                Fields = new FieldCollection() { TableName.FromMappableObject<AngebotAuftragPosition>() },
                From = TableName.FromMappableObject<AngebotAuftragPosition>(),
                Where = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameofProperty, Operator.Equal, value, true)
            }.AddKalkulationSelectAndJoin<AngebotAuftragPosition>()
                .AddArtikelSelectAndJoin<AngebotAuftragPosition>(nameof(ArtikelID), true)
                .AddLieferantSelectAndJoin<AngebotAuftragPosition>(nameof(Lieferant), nameof(LieferantName), true);
        }
    }
}
