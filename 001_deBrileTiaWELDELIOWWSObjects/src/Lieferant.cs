/*
 * Supplier with three extra display texts that are filled only when reading from the mapped source
 * and are never written back. Each of them raises a change event when set.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class Lieferant : LieferantBase
    {
        string _AnfrageadresseBezeichnung;
        string _AnfrageAnsprechpartnerBezeichnung;
        string _StandardLetztSeiteName;

        /// <summary>
        /// Returns whatever GetStaticPerson yields for the Lieferant type.
        /// </summary>
        public static Lieferant StaticLieferant { get { return GetStaticPerson<Lieferant>(); } }

        /// <summary>
        /// ToObject only: filled when loading and never written back, so setting it does not
        /// persist.
        /// </summary>
        [Mappable(nameof(AnfrageadresseBezeichnung), Direction = MapDirection.ToObject)]
        public string AnfrageadresseBezeichnung
        {
            get { return _AnfrageadresseBezeichnung; }
            set
            {
                _AnfrageadresseBezeichnung = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Also ToObject only, so edits to this name stay in memory.
        /// </summary>
        [Mappable(nameof(AnfrageAnsprechpartnerBezeichnung), Direction = MapDirection.ToObject)]
        public string AnfrageAnsprechpartnerBezeichnung
        {
            get { return _AnfrageAnsprechpartnerBezeichnung; }
            set
            {
                _AnfrageAnsprechpartnerBezeichnung = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Also ToObject only; the value is loaded with the supplier and never saved from here.
        /// </summary>
        [Mappable(nameof(StandardLetztSeiteName), Direction = MapDirection.ToObject)]
        public string StandardLetztSeiteName
        {
            get { return _StandardLetztSeiteName; }
            set
            {
                _StandardLetztSeiteName = value;
                RaisePropertyChanged();
            }
        }
    }
}
