/*
 * Contract for objects that offer an export action as an ICommand.
 */
using System.Windows.Input;

namespace de.BrileTia.Core.UI
{
    public interface IHaveExportCommand
    {
        ICommand ExportCommand { get; }
    }
}
