using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Terms of payment, keyed by their short code: due in Tage days, Skonto percent when paid
    /// within TageSkonto days.
    /// </summary>
    [TableName("ZahlungsBedingungen")]
    public class ZahlungsBedingung : MappableWWSObject
    {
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

        [PrimaryKey, Mappable(nameof(Kuerzel))]
        public string Kuerzel
        {
            get => _Kuerzel;
            set
            {
                _Kuerzel = value;
                RaisePropertyChanged();
            }
        }
        private string _Kuerzel;

        [Mappable(nameof(Skonto))]
        public double Skonto
        {
            get => _Skonto;
            set
            {
                _Skonto = value;
                RaisePropertyChanged();
            }
        }
        private double _Skonto;

        [Mappable(nameof(Tage))]
        public int? Tage
        {
            get => _Tage;
            set
            {
                _Tage = value;
                RaisePropertyChanged();
            }
        }
        private int? _Tage;

        [Mappable(nameof(TageSkonto))]
        public int? TageSkonto
        {
            get => _TageSkonto;
            set
            {
                _TageSkonto = value;
                RaisePropertyChanged();
            }
        }
        private int? _TageSkonto;
    }
}
