/*
 * Code-behind of a dialog that edits one BestellungPosition through a view model, which is also
 * the window's data context. The caller reads EditResult after the dialog closes. EditResult joins
 * the dialog result, the view model's unsaved-change state and any flags given to SetFlag. OK,
 * Cancel and SetFlag with closeDialog close the dialog by setting DialogResult. Delete hands the
 * matching list position to the command the caller passed in.
 */
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using MahApps.Metro.Controls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaction logic for BestellungPositionBearbeiten.xaml
    /// </summary>
    internal partial class BestellungPositionBearbeiten : MetroWindow, IHaveItemEditResult
    {
        readonly IEnumerable<BestellungPosition> allOtherItems;
        readonly System.Windows.Input.ICommand deleteCommand;
        readonly BestellungPositionBearbeitenViewModel vModel;


        /// <summary>
        /// Stays None unless SetFlag is called; EditResult passes it on unchanged.
        /// </summary>
        ResultFlags resultFlags = ResultFlags.None;


        public BestellungPositionBearbeiten(BestellungPosition item, IEnumerable<BestellungPosition> allOtherItems, ICommand deleteCommand)
        {
            InitializeComponent();

            // The view model gets the item and the other positions, while the window keeps the
            // list and the delete command for Delte_Click.
            this.vModel = new BestellungPositionBearbeitenViewModel(item, allOtherItems);
            this.DataContext = this.vModel;
            this.deleteCommand = deleteCommand;
            this.allOtherItems = allOtherItems;
        }

        /// <summary>
        /// UnsavedChanges is reported next to DialogResult, so a caller sees both whether the
        /// dialog was accepted and whether anything changed.
        /// </summary>
        public ItemEditResult EditResult => new ItemEditResult(this.DialogResult, this.vModel.UnsavedChanges, resultFlags);

        public void SetFlag(ResultFlags flags, bool closeDialog)
        {
            // The flags are stored even if the dialog stays open; with closeDialog it closes as
            // accepted, whatever UnsavedChanges says.
            resultFlags = flags;
            if (closeDialog)
                DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Delte_Click(object sender, RoutedEventArgs e)
        {
           // The list's position is deleted, not the dialog's copy of it.
           this.deleteCommand.ExecuteIfEnabled(this.allOtherItems.FindItem(i => i.ID == vModel.Item.ID));
        }

        /// <summary>
        /// Edits the inspection text in the dialog with its insert buttons; only OK takes the edited
        /// text.
        /// </summary>
        private void EditGuetePruefung_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new GuetepruefungTextEditDialog(this.vModel.Item.GuetePruefung) { Owner = this };
            if (dlg.ShowDialog() == true)
                this.vModel.Item.GuetePruefung = dlg.Text;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // OK with no unsaved changes closes the dialog with false, the same result Cancel
            // gives.
            this.DialogResult = this.vModel.UnsavedChanges;
        }
    }
}
