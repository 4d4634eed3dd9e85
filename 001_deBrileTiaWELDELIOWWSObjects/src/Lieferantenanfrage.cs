/*
 * Extends the supplier request with a due date and the supplier's name. Both map only into the
 * object, so neither is written back when the request is saved.
 */
using System;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class Lieferantenanfrage : LieferantenanfrageBase
    {
        DateTime? _FaelligAm;
        string _LieferantName;

        /// <summary>
        /// ToObject only, so a value set here is never saved.
        /// </summary>
        [Mappable(Direction = MapDirection.ToObject)]
        public DateTime? FaelligAm
        {
            get { return _FaelligAm; }
            set
            {
                _FaelligAm = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Loaded together with the request for display; editing it here does not change the stored
        /// supplier.
        /// </summary>
        [Mappable("LieferantName", Direction = MapDirection.ToObject)]
        public string LieferantName
        {
            get { return _LieferantName; }
            set
            {
                _LieferantName = value;
                RaisePropertyChanged();
            }
        }
    }
}
