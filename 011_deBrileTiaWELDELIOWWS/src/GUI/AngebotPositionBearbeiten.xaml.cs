/*
 * Edits one AngebotAuftragPosition in a modal window through a view model built from the parent,
 * the position and the full position list. The caller reads the outcome from EditResult, which
 * combines DialogResult, the view model's UnsavedChanges and any flags set through SetFlag. OK
 * closes with true only when there are unsaved changes, while Cancel and delete close with false.
 * Every close also writes the supplier-inquiry flag back onto the edited item.
 */
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaktionslogik für AngebotPositionBearbeiten.xaml
    /// </summary>
    internal partial class AngebotPositionBearbeiten : MahApps.Metro.Controls.MetroWindow, IHaveItemEditResult
    {
        /// <summary>
        /// The full position list goes to the view model and is kept here so delete can search it
        /// by ID.
        /// </summary>
        private readonly IEnumerable<AngebotAuftragPosition> allItems;
        private readonly ICommand deleteCommand;
        private readonly AngebotAuftragPositionBearbeitenViewModel vModel;

        public AngebotPositionBearbeiten(AngebotAuftragBase parentItem, AngebotAuftragPosition ap, ICommand deleteCommand, IEnumerable<AngebotAuftragPosition> allItems, bool showKalkulationOnOpen)
        {
            InitializeComponent();
            // The view model must exist before it becomes the DataContext, so the XAML bindings
            // see it from the start.
            this.vModel = new AngebotAuftragPositionBearbeitenViewModel(parentItem, ap, allItems);
            this.DataContext = this.vModel;
            this.deleteCommand = deleteCommand;
            this.allItems = allItems;

            if (showKalkulationOnOpen)
            {
                // The helper gets both the tab control and the calculation tab, so the window
                // opens on the calculation tab.
                TabControlHelper.SelectTabItemAfterLoad(this.tabControl, this.kalkulationTab);
            }
        }

        /// <summary>
        /// Built anew on each read, so it reflects the latest DialogResult, unsaved-change state
        /// and flags.
        /// </summary>
        public ItemEditResult EditResult => new ItemEditResult(DialogResult, vModel.UnsavedChanges, resultFlags);

        ResultFlags resultFlags;
        /// <summary>
        /// Each call replaces the earlier flags rather than adding to them. Setting DialogResult to
        /// true closes the window only when it was opened with ShowDialog.
        /// </summary>
        public void SetFlag(ResultFlags flags, bool closeDialog)
        {
            this.resultFlags = flags;
            if (closeDialog) this.DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Delte_Click(object sender, RoutedEventArgs e)
        {
            // The delete command takes the list's position, not the dialog's copy of it, and asks on
            // the UI thread; the dialog then closes with false, so its result never reflects
            // whether deletion succeeded.
            this.deleteCommand.ExecuteIfEnabled(this.allItems.FindItem(i => i.ID == this.vModel.Item.ID));
            this.DialogResult = false;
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

        private void ListBox_MouseEnter(object sender, MouseEventArgs e)
        {
            // Focus moves to the list only while this window is active, so hovering over an
            // inactive window leaves focus alone.
            if (IsActive) this.listBox.Focus();
        }

        private void MetroWindow_Closing(object sender, CancelEventArgs e)
        {
            // Closing runs on every path, including Cancel, delete and the header close button, so
            // the flag is updated even without OK. For example, with zero inquiries it becomes
            // false.
            this.vModel.Item.LieferantenanfragenGestellt = this.vModel.LieferantenAnfragen.Items.Count > 0;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // With no unsaved changes, OK returns false, just like Cancel.
            this.DialogResult = this.vModel.UnsavedChanges;
        }
    }
}
