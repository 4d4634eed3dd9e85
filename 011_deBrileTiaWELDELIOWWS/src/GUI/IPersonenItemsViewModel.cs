/*
 * Describes a view model over person items with save and search commands, editable search text and
 * an unsaved-changes flag.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    internal interface IPersonenItemsViewModel<out T> where T : Person
    {
        ICommand SaveCommand { get; }
        ICommand SearchCommand { get; }
        string SearchText { get; set; }
        bool UnsavedChanges { get; }
        bool SetSearchTextDBIDSearch(long? id);
    }
}
