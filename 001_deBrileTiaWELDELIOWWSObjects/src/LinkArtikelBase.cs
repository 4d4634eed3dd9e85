/*
 * Extends Artikel with link data: the required quantity and a sort index. Both are mapped ToObject
 * only, so they are filled when loading and never written back.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Grundklasse für LinkArtikelArtikel (Verlinkung)
    /// </summary>
    public class LinkArtikelBase : Artikel
    {
        #region Fields

        /// <summary>
        /// Nullable when no quantity is given. Menge is virtual so LinkArtikel can add its extra
        /// notification for the derived quantity.
        /// </summary>
        private int? _Menge;

        /// <summary>
        /// Sort position of the link, read from the "SortIndex" column.
        /// </summary>
        private long _SortIndex;

        #endregion Fields

        #region Properties

        /// <summary>
        /// benötigte Menge/en
        /// </summary>
        [Mappable(nameof(Menge), Direction = MapDirection.ToObject)]
        public virtual int? Menge
        {
            get => _Menge;
            set
            {
                _Menge = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Sortierindex
        /// </summary>
        [Mappable(nameof(SortIndex), Direction = MapDirection.ToObject)]
        public long SortIndex
        {
            get => _SortIndex;
            set
            {
                _SortIndex = value;
                RaisePropertyChanged();
            }
        }

        #endregion Properties
    }
}
