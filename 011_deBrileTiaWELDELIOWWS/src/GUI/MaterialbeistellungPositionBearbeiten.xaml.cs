using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.GUI.Validator;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using MahApps.Metro.Controls;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaction logic for MaterialbeistellungPositionBearbeiten.xaml
    /// </summary>
    internal partial class MaterialbeistellungPositionBearbeiten : MetroWindow, IHaveItemEditResult
    {
        readonly IEnumerable<MaterialbeistellungPosition> allOtherItems;
        readonly System.Windows.Input.ICommand deleteCommand;
        readonly MaterialberetistellungPositionBearbeitenViewModel vModel;


        ResultFlags resultFlags = ResultFlags.None;


        public MaterialbeistellungPositionBearbeiten(MaterialbeistellungPosition position, IEnumerable<MaterialbeistellungPosition> allOtherItems, ICommand deleteCommand)
        {
            InitializeComponent();

            this.vModel = new MaterialberetistellungPositionBearbeitenViewModel(position, allOtherItems);
            this.DataContext = this.vModel;
            // The wrapper of the number rule is no part of the visual tree: it gets the other
            // positions and the edited one's SortIndex from the view model here.
            var numberUnusedWrapper = (NumberUnusedValidationRuleBindingWrapper)this.positionBox.Resources["numberUnusedWrapper"];
            numberUnusedWrapper.AllOtherItems = this.vModel.AllOtherItems;
            BindingOperations.SetBinding(numberUnusedWrapper, NumberUnusedValidationRuleBindingWrapper.SortIndexProperty, new Binding(nameof(PositionBase.SortIndex)) { Source = this.vModel.Item });
            this.deleteCommand = deleteCommand;
            this.allOtherItems = allOtherItems;
        }

        public ItemEditResult EditResult => new ItemEditResult(this.DialogResult, this.vModel.UnsavedChanges, resultFlags);

        public void SetFlag(ResultFlags flags, bool closeDialog)
        {
            resultFlags = flags;
            if (closeDialog)
                DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Unlike the order dialog, this one closes with false right after starting the delete, so
        /// a later SetFlag cannot change the result.
        /// </summary>
        private void Delte_Click(object sender, RoutedEventArgs e)
        {
            // The delete command takes the list's position, not the dialog's copy of it, and asks on
            // the UI thread.
            this.deleteCommand.ExecuteIfEnabled(this.allOtherItems.FindItem(i => i.ID == this.vModel.Item.ID));
            this.DialogResult = false;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // OK without changes yields false, the same result as Cancel.
            this.DialogResult = this.vModel.UnsavedChanges;
        }
    }
}
