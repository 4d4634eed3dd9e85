/*
 * Extends a position with a link to an article, a quality-check text and an optional supplier.
 * Each property stores its value and raises a change notification, and the attributes give its
 * mapped name and the relation key it points at.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [System.Diagnostics.DebuggerDisplay("ID={ID}; ArtikelID={ArtikelID}; SortIndex={SortIndex};")]
    public class ArtikelPositionBase : PositionBase, IHaveArtikelID, IHaveGuetePruefungBase
    {
        private long _ArtikelID;
        [Mappable ("Artikel")]
        [Relation(typeof(Artikel), "ID")]
        public virtual long ArtikelID
        {
            get { return _ArtikelID; }
            set
            {
                _ArtikelID = value;
                // The notification is raised on every assignment, even when the new value equals
                // the old one.
                RaisePropertyChanged("ArtikelID");
            }
        }

        private string _GuetePruefung;
        [Mappable ("Guetepruefung")]
        public virtual string GuetePruefung
        {
            get { return _GuetePruefung; }
            set
            {
                _GuetePruefung = value;
                RaisePropertyChanged("GuetePruefung");
            }
        }

        /// <summary>
        /// The field is nullable, so a position may have no supplier. A non-null value refers to a
        /// Lieferant by its ID.
        /// </summary>
        private long? _Lieferant;
        [Mappable ("Lieferant")]
        [Relation(typeof(Lieferant), "ID")]
        public virtual long? Lieferant
        {
            get { return _Lieferant; }
            set
            {
                _Lieferant = value;
                RaisePropertyChanged("Lieferant");
            }
        }
    }
}
