/*
 * Delivery note extended with three values loaded with it for display: the offer or order number,
 * the customer name and the shipping method name. All three map only into the object, so setting
 * them raises a change event but is never saved.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class Lieferschein : LieferscheinBase
    {
        long? _AngebotAuftragNummer;
        string _KundeName;
        string _VersandartBezeichnung;

        /// <summary>
        /// ToObject only: offer or order number loaded with the note, never saved from here.
        /// </summary>
        [Mappable(nameof(AngebotAuftragNummer), Direction = MapDirection.ToObject)]
        public long? AngebotAuftragNummer
        {
            get { return _AngebotAuftragNummer; }
            set
            {
                _AngebotAuftragNummer = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Display copy of the customer's name; editing it here leaves the stored customer
        /// untouched.
        /// </summary>
        [Mappable("KundeName", Direction = MapDirection.ToObject)]
        public string KundeName
        {
            get { return _KundeName; }
            set
            {
                _KundeName = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Display name of the shipping method, read with the note and never written back.
        /// </summary>
        [Mappable("VersandartBezeichnung", Direction = MapDirection.ToObject)]
        public string VersandartBezeichnung
        {
            get { return _VersandartBezeichnung; }
            set
            {
                _VersandartBezeichnung = value;
                RaisePropertyChanged();
            }
        }
    }
}
