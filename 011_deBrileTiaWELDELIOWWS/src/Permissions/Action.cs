using de.BrileTia.Core.Collection;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    /// <summary>
    /// The UI property that a permission controls.
    /// </summary>
    internal enum Action
    {
        /// <summary>
        /// Values are numbered explicitly so their numbers stay stable if members are reordered.
        /// </summary>
        IsEnabled = 0,
        Visibility = 1,

        /// <summary>
        /// Is read only if true.
        /// </summary>
        IsReadOnlyTextBox = 2,
        /// <summary>
        /// Controls whether double-click is handled.
        /// </summary>
        DoubleClick = 3
    }
}
