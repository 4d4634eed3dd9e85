using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Represents an <see cref="ArtikelPositionItemEditResult{T}"/> without the generic component.
    /// </summary>
    internal interface IArtikelPositionItemEditResult : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The lazy check of whether child items exist is evaluated only when it is awaited.
        /// </summary>
        AsyncLazy<bool> HasChildItems { get; }
        /// <summary>
        /// Says whether the item's child items should be added with it.
        /// </summary>
        bool AddChildItems { get; }
        ArtikelPositionKalkulationBase Item { get; }
    }
}
