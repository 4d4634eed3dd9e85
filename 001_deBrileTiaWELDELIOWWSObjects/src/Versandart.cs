using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IVersandart
    {
        long ID { get; set; }
    }

    /// <summary>
    /// Shipping method.
    /// </summary>
    [TableName("Versandarten")]
    public class Versandart : MappableObjectID, IVersandart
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

        [Mappable("idVersandarten")]
        public override long ID
        {
            get => base.ID;
            set => base.ID = value;
        }
    }
}
