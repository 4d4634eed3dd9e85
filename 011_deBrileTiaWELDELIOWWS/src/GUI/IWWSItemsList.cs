using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using System;
using System.ComponentModel;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Represents an <see cref="IWWSItemsList{T, TSelectedValue}"/> without the generic components.
    /// </summary>
    internal interface IWWSItemsList : INotifyPropertyChanged, IIsLoading
    {
        /// <summary>
        /// Fires if the <see cref="LoadingState"/> chagned.
        /// </summary>
        event EventHandler<LoadedEventArgs> ItemsLoadedEvent;

        /// <summary>
        /// Gets the loaded items. Can be null if not loaded.
        /// </summary>
        System.Collections.IEnumerable Items { get; }

        /// <summary>
        /// Gets or sets if the max count exceeded the <see cref="PerformanceOptions.PageCount"/>.
        /// </summary>
        bool NumberOfItemsExceededLimit { get; }

        /// <summary>
        /// The untyped selected item; the generic interface hides it with a typed SelectedItem.
        /// </summary>
        IMappableWWSObject SelectedItem { get; }

        /// <summary>
        /// Gets and sets the <see cref="IDisplayableText"/> of the selected item.
        /// </summary>
        object SelectedValue { get; set; }

        /// <summary>
        /// Gets the number of items without limit applied.
        /// </summary>
        long TotalItemCount { get; }
    }
}
