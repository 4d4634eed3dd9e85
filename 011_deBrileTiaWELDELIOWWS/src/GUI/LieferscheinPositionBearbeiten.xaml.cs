using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.UI;
using MahApps.Metro.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaktionslogik für LieferscheinPositionBearbeiten.xaml
    /// </summary>
    internal partial class LieferscheinPositionBearbeiten : MetroWindow, IHaveItemEditResult
    {
        /// <summary>
        /// Command to delete the item from queue
        /// </summary>
        private readonly ICommand deleteCommand;

        /// <summary>
        /// The positions of the document, among them the one whose copy is edited here
        /// </summary>
        private readonly IEnumerable<LieferscheinPosition> allOtherItems;

        /// <summary>
        /// The viewmodel model
        /// </summary>
        readonly LieferscheinPositionBearbeitenViewModel vModel;

        /// <summary>
        /// The result from editing
        /// </summary>
        ResultFlags resultFlags;

        /// <summary>
        /// Create a new position edit instance.
        /// </summary>
        /// <param name="position">The item to edit</param>
        /// <param name="allOtherItems">List of all positions in the same document except <paramref name="position"/></param>
        /// <param name="deleteCommand">A command to delete this item that can be executed with <see cref="ICommandExtension.ExecuteIfEnabled(ICommand, object)"/></param>
        public LieferscheinPositionBearbeiten(LieferscheinPosition position, IEnumerable<LieferscheinPosition> allOtherItems, ICommand deleteCommand)
        {
            // The view model receives the other positions of the document. The delete command is
            // kept for Delte_Click.
            InitializeComponent();
            vModel = new LieferscheinPositionBearbeitenViewModel(position, allOtherItems);
            DataContext = vModel;
            this.deleteCommand = deleteCommand;
            this.allOtherItems = allOtherItems;
        }

        /// <summary>
        /// Combines how the dialog ended, whether there are unsaved changes, and any flags set
        /// through SetFlag.
        /// </summary>
        public ItemEditResult EditResult => new ItemEditResult(DialogResult, vModel.UnsavedChanges, resultFlags);


        public void SetFlag(ResultFlags flags, bool closeDialog)
        {
            // A later call replaces the earlier flags. When closeDialog is true the dialog closes
            // as accepted.
            resultFlags = flags;
            if (closeDialog)
                DialogResult = true;
        }

        /// <summary>
        /// Cancel the dialog, when cancel button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }


        /// <summary>
        /// Delete the item from queue
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Delte_Click(object sender, RoutedEventArgs e)
        {
            // The delete command takes the list's position, not the dialog's copy of it, and asks on
            // the UI thread. ExecuteIfEnabled skips the command when it cannot execute.
            deleteCommand.ExecuteIfEnabled(allOtherItems.FindItem(i => i.ID == vModel.Item.ID));
            // Closes with false, so the caller does not treat the deleted position as an accepted
            // edit.
            DialogResult = false;
        }

        /// <summary>
        /// Accept the dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // OK with no unsaved changes returns false, the same as Cancel. An accepted result
            // therefore always means there are changes.
            DialogResult = vModel.UnsavedChanges;
        }
    }
}
