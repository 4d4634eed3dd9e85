/*
 * Maps one row of the ArtikelLinks table, which links an Oberartikel to an Unterartikel with an
 * optional Menge and a SortIndex.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects {
    [TableName("ArtikelLinks")]
    public class ArtikelLinks : MappableWWSObject {
        [Mappable("Menge")]
        public int? Menge
        {
            get => _Menge;
            set
            {
                _Menge = value;
                RaisePropertyChanged();
            }
        }
        private int? _Menge;

        /// <summary>
        /// Oberartikel and Unterartikel together form the primary key, so one pair identifies one
        /// row. Neither is nullable, so an unset key is 0.
        /// </summary>
        [PrimaryKey]
        [Mappable("Oberartikel")]
        public long Oberartikel
        {
            get => _Oberartikel;
            set
            {
                _Oberartikel = value;
                RaisePropertyChanged();
            }
        }
        private long _Oberartikel;

        [Mappable("SortIndex")]
        public long SortIndex
        {
            get => _SortIndex;
            set
            {
                _SortIndex = value;
                RaisePropertyChanged();
            }
        }
        private long _SortIndex;

        [PrimaryKey]
        [Mappable("Unterartikel")]
        public long Unterartikel
        {
            get => _Unterartikel;
            set
            {
                _Unterartikel = value;
                RaisePropertyChanged();
            }
        }
        private long _Unterartikel;
    }
}
