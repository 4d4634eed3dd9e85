using System;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Docket that goes with received goods of one order line.
    /// </summary>
    [TableName("Warenbegleitschein")]
    public class WarenbegleitscheinBase : MappableObjectID, IWarenbegleitschein
    {
        [Mappable("AngebotAuftragPosition"), Relation(typeof(AngebotAuftragPositionBase), nameof(ID))]
        public long AngebotAuftragPositionID
        {
            get => _AngebotAuftragPositionID;
            set
            {
                _AngebotAuftragPositionID = value;
                RaisePropertyChanged();
            }
        }
        private long _AngebotAuftragPositionID;

        [Mappable(nameof(Datum))]
        public DateTime Datum
        {
            get => _Datum;
            set
            {
                _Datum = value;
                RaisePropertyChanged();
            }
        }
        private DateTime _Datum;

        [Mappable(nameof(DatumLetzterDruck))]
        public DateTime? DatumLetzterDruck
        {
            get => _DatumLetzterDruck;
            set
            {
                _DatumLetzterDruck = value;
                RaisePropertyChanged();
            }
        }
        private DateTime? _DatumLetzterDruck;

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

        [Mappable("idWarenbegleitschein")]
        public override long ID
        {
            get => base.ID;
            set => base.ID = value;
        }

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
    }
}
