/*
 * Builds an article link tree. Each node may have a parent (Oberartikel) and a child collection
 * (Unterartikel), and MengeBasedOnParentMenge multiplies the node's own quantity by its parent's
 * effective quantity, recursively up to the root. Change notices travel downward. Setting Menge
 * raises the derived property, and each node listens to its parent and re-raises that same change.
 * A change at the root therefore reaches every descendant whose Oberartikel is set. Adding to
 * Unterartikel does not set the child's Oberartikel, so that link must be set separately.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Artikel link
    /// </summary>
    public class LinkArtikel : LinkArtikelBase
    {
        #region Properties

        /// <summary>
        /// Menge
        /// </summary>
        public override int? Menge
        {
            get => base.Menge;
            set
            {
                base.Menge = value;
                // The base setter already raises "Menge", and this extra notice is what child
                // nodes listen for. Example: root Menge 2, child 3, grandchild 4 give a grandchild
                // MengeBasedOnParentMenge of 4 * 3 * 2 = 24. A null Menge anywhere in the chain
                // makes the product null.
                RaisePropertyChanged(nameof(MengeBasedOnParentMenge));
            }
        }

        /// <summary>
        /// Menge bezogen auf parent menge
        /// </summary>
        public int? MengeBasedOnParentMenge => this.Oberartikel == null ? this.Menge : this.Menge * this.Oberartikel.MengeBasedOnParentMenge;

        /// <summary>
        /// parent
        /// </summary>
        public LinkArtikel Oberartikel
        {
            get => _Oberartikel;
            set
            {
                // The handler is detached from the old parent first, so a replaced parent no
                // longer triggers this node.
                if (_Oberartikel != null)
                {
                    _Oberartikel.PropertyChanged -= Oberartikel_PropertyChanged;
                }
                _Oberartikel = value;
                if (_Oberartikel != null)
                {
                    _Oberartikel.PropertyChanged += Oberartikel_PropertyChanged;
                }


                // Only "Oberartikel" is raised here; switching the parent sends no
                // MengeBasedOnParentMenge notice.
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Unterartikel
        /// </summary>
        public ObservableCollection<LinkArtikel> Unterartikel
        {
            get
            {
                // Lazy creation means the getter never returns null. A null assigned through the
                // setter is replaced by a new empty collection on the next read, without a change
                // notice.
                if (_Unterartikel == null)
                {
                    _Unterartikel = new ObservableCollection<LinkArtikel>();
                }

                return _Unterartikel;
            }
            set
            {
                _Unterartikel = value;
                RaisePropertyChanged();
            }
        }

        #endregion Properties

        #region Methods

        private void Oberartikel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the parent's derived quantity is forwarded; other parent property changes are
            // ignored.
            if (e.PropertyName == nameof(MengeBasedOnParentMenge))
            {
                RaisePropertyChanged(nameof(MengeBasedOnParentMenge));
            }
        }

        #endregion Methods

        #region Fields

        private LinkArtikel _Oberartikel;

        private ObservableCollection<LinkArtikel> _Unterartikel;

        #endregion Fields
    }
}
