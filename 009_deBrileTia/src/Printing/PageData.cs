/*
 * Holds one page's data context and raises a property change each time DataContext is set, even to
 * the same value.
 */
using de.BrileTia.Core.UI;

namespace de.BrileTia.Printing
{
    public class PageData : NotifyBase
    {
        private object _DataContext;
        public object DataContext
        {
            get
            {
                return _DataContext;
            }
            set
            {
                _DataContext = value;
                RaisePropertyChanged(nameof(DataContext));
            }
        }
    }
}
