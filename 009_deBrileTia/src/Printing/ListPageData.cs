/*
 * Page data that holds an observable list of items.
 */
using System.Collections.ObjectModel;

using de.BrileTia.Core.UI;

namespace de.BrileTia.Printing
{
    class ListPageData : PageData
    {
        #region Fields

        private ObservableCollection<object> _Items;
        #endregion

        #region Public Properties

        public ObservableCollection<object> Items
        {
            get
            {
                // The getter never returns null; after Items is set to null, the next read creates
                // a new empty list without raising PropertyChanged.
                if (this._Items == null) this._Items = new ObservableCollection<object>();

                return this._Items;
            }
            set
            {
                this._Items = value;
                this.RaisePropertyChanged("Items");
            }
        }
        #endregion
    }
}
