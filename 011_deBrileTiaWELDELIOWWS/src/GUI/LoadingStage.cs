using de.BrileTia.UI.Dialogs;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Stores the loading state of a <see cref="IWWSItemsList"/>
    /// </summary>
    internal enum LoadingStage
    {
        /// <summary>
        /// The task has just started.
        /// </summary>
        Started = 0,

        /// <summary>
        /// The task got cancelled by user, or by another reason.
        /// </summary>
        Cancelled = 1,

        /// <summary>
        /// Execution faulted with an exception.
        /// </summary>
        Faulted = 2,

        /// <summary>
        /// Loading successful.
        /// </summary>
        Loaded = 3
    }
}
