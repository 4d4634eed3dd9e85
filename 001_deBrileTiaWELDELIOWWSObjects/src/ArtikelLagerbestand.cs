/*
 * Extends Artikel with incoming and outgoing quantities that are only read from the source, and
 * computes the current stock from them on every read.
 */
using System.ComponentModel;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using static de.BrileTia.Data.SQL.Builder.Field;

namespace de.BrileTia.WELDELIO.WWS.Objects {
    public class ArtikelLagerbestand : Artikel {
        /// <summary>
        /// This value is not stored: 12 in and 5 out give 7. Both setters also announce this
        /// property, so its listeners are notified.
        /// </summary>
        public int AktuellerBestand => Wareneingang - Warenausgang;

        [Mappable("Warenausgang", Direction = MapDirection.ToObject)]
        public virtual int Warenausgang {
            get => _Warenausgang;
            set
            {
                _Warenausgang = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(AktuellerBestand));
            }
        }
        private int _Warenausgang;

        [Mappable("Wareneingang", Direction = MapDirection.ToObject)]
        public virtual int Wareneingang {
            get => _Wareneingang;
            set
            {
                _Wareneingang = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(AktuellerBestand));
            }
        }
        private int _Wareneingang;
    }
}
