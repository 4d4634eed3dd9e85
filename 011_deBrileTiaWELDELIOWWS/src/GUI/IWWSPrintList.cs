using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Lists that can be printed as a whole.
    /// </summary>
    internal interface IWWSPrintList
    {
        /// <summary>
        /// Gets the command that is used for printing the list to printer.
        /// </summary>
        ICommand PrintListCommand { get; }
    }
}
