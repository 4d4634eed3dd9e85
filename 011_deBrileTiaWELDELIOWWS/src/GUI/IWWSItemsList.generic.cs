using de.BrileTia.WELDELIO.WWS.Objects;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Provides a standard list used in WWS application for most delete cascade management. 
    /// </summary>
    /// <typeparam name="T">
    /// The type used to display.
    /// </typeparam>
    /// <typeparam name="TSelectedValue">
    /// The type used by <see cref="SelectedValue"/>.
    /// </typeparam>
    internal interface IWWSItemsList<out T, TSelectedValue> : IWWSItemsList where T : IMappableWWSObject
    {
        /// <summary>
        /// Does not use new, so it hides the untyped Items with only a compiler warning; code using
        /// the base interface still gets IEnumerable.
        /// </summary>
        IEnumerable<T> Items { get; }

        /// <summary>
        /// Hides the untyped SelectedItem; implementations should return the same object from both.
        /// </summary>
        new T SelectedItem { get; }

        /// <summary>
        /// Gets and sets the <see cref="IDisplayableText"/> of the selected item.
        /// </summary>
        new TSelectedValue SelectedValue { get; set; }
    }
}
