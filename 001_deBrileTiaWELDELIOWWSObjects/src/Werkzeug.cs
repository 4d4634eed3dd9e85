using System;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IWerkzeug
    {
        long ID { get; set; }
    }

    /// <summary>
    /// A tool for an article, kept at a supplier (LagerLieferant).
    /// </summary>
    [TableName("Werkzeug")]
    public class Werkzeug : MappableObjectID, IWerkzeug, IArtikelInfo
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

        [Mappable("Artikel"), Relation(typeof(Artikel), nameof(ID))]
        public long? ArtikelID
        {
            get => _ArtikelID;
            set
            {
                _ArtikelID = value;
                RaisePropertyChanged();
            }
        }
        private long? _ArtikelID;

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

        [Mappable(nameof(Bezeichnung))]
        public string Bezeichnung
        {
            get => _Bezeichnung;
            set
            {
                _Bezeichnung = value;
                RaisePropertyChanged();
            }
        }
        private string _Bezeichnung;

        [Mappable(nameof(Datum))]
        public DateTime? Datum
        {
            get => _Datum;
            set
            {
                _Datum = value;
                RaisePropertyChanged();
            }
        }
        private DateTime? _Datum;

        [Mappable("Zusatztext")]
        public string Freitext
        {
            get => _Freitext;
            set
            {
                _Freitext = value;
                RaisePropertyChanged();
            }
        }
        private string _Freitext;

        [Mappable("idWerkzeug")]
        public override long ID
        {
            get => base.ID;
            set => base.ID = value;
        }

        [Mappable(nameof(LagerLieferant)), Relation(typeof(Lieferant), nameof(ID))]
        public long? LagerLieferant
        {
            get => _LagerLieferant;
            set
            {
                _LagerLieferant = value;
                RaisePropertyChanged();
            }
        }
        private long? _LagerLieferant;

        [Mappable(nameof(LetztePruefung))]
        public DateTime? LetztePruefung
        {
            get => _LetztePruefung;
            set
            {
                _LetztePruefung = value;
                RaisePropertyChanged();
            }
        }
        private DateTime? _LetztePruefung;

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

        [Mappable(nameof(Menge))]
        public int Menge
        {
            get => _Menge;
            set
            {
                _Menge = value;
                RaisePropertyChanged();
            }
        }
        private int _Menge;

        [Mappable(nameof(Rechnungsbetrag))]
        public decimal? Rechnungsbetrag
        {
            get => _Rechnungsbetrag;
            set
            {
                _Rechnungsbetrag = value;
                RaisePropertyChanged();
            }
        }
        private decimal? _Rechnungsbetrag;
    }
}
