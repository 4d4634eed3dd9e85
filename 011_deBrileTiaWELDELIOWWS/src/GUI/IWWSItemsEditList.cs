using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI.Dialogs;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Represents an <see cref="IWWSItemsEditList"/> without the generic component.
    /// </summary>
    internal interface IWWSItemsEditList : IWWSItemsList
    {
        /// <summary>
        /// Gets the command used to add a new item. Default command calls
        /// <see cref="ItemsProgressOverlay.WaitDialogOwner"/> <see cref="IDialogBase.ShowDialog"/> and adds the returned
        /// <see cref="IWWSItemsList.SelectedItem"/> to the <see cref="IWWSItemsList.Items"/> if dialog result succeeds.
        /// </summary>
        ICommand AddCommand { get; }

        /// <summary>
        /// Gets the command used to change the currently selected item.
        /// </summary>
        ICommand ChangeCommand { get; }

        /// <summary>
        /// Gets the command used to delete the currently selected item. The default command executes locks directly after
        /// setting <see cref="IWWSItemsList.IsLoading"/> to true and removes the item from the
        /// <see cref="IWWSItemsList.Items"/> collection if <see cref="Command.Execute()"/> succeeds.
        /// Sets <see cref="IWWSItemsList.IsLoading"/> to false afterwards. Can be null.
        /// </summary>
        ICommand DeleteCommand { get; }
    }
}
