using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Row type for the feedback list: a supplier request extended with the article fields and
    /// commission number shown in the columns.
    /// </summary>
    class RueckmendlungErfassenItem : Lieferantenanfrage, IArtikelInfo
    {
        #region Properties

        /// <summary>
        /// These columns are mapped ReadOnly. Each setter raises PropertyChanged so the bound list
        /// cells refresh.
        /// </summary>
        [Mappable(Direction = MapDirection.ToObject)]
        public string ArtikelBezeichnung { get => _ArtikelBezeichnung; set { _ArtikelBezeichnung = value; RaisePropertyChanged(nameof(ArtikelBezeichnung)); } }

        [Mappable(Direction = MapDirection.ToObject)]
        public string ArtikelTeilekennzeichnung { get => _ArtikelTeilekennzeichnung; set { _ArtikelTeilekennzeichnung = value; RaisePropertyChanged(nameof(ArtikelTeilekennzeichnung)); } }

        [Mappable(Direction = MapDirection.ToObject)]
        public string ArtikelVersorgungsnumer { get => _ArtikelVersorgungsnumer; set { _ArtikelVersorgungsnumer = value; RaisePropertyChanged(nameof(ArtikelVersorgungsnumer)); } }


        /// <summary>
        /// Nullable, so a row without a commission number maps to null rather than zero.
        /// </summary>
        [Mappable(Direction = MapDirection.ToObject)]
        public long? Kommissionsnummer { get => _Kommissionsnummer; set { _Kommissionsnummer = value; RaisePropertyChanged(nameof(Kommissionsnummer)); } }

        #endregion

        #region Fields

        private string _ArtikelBezeichnung;
        private string _ArtikelTeilekennzeichnung;
        private string _ArtikelVersorgungsnumer;
        private long? _Kommissionsnummer;

        #endregion
    }
}
