/*
 * Edits one RechnungPosition in a dialog whose view model also receives the other positions and
 * kundeID. The constructor gives the number-rule wrapper the other positions plus a live binding
 * to the edited item's SortIndex, and can open the dialog on the Kalkulation tab. Callers read
 * EditResult after closing, which combines DialogResult, the view model's unsaved-change state and
 * any flags set through SetFlag.
 */
namespace de.BrileTia.WELDELIO.WWS.GUI
{
    using de.BrileTia.WELDELIO.WWS.GUI.Validator;
    using de.BrileTia.WELDELIO.WWS.Objects;
    using de.BrileTia.WELDELIO.WWS.Resources;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Data;

    internal partial class RechnungPositionBearbeiten : IHaveItemEditResult
    {
        private readonly RechnungsPositionBearbeitenViewModel vModel;
        private ResultFlags resultFlags; 

        public RechnungPositionBearbeiten(RechnungPosition item, IEnumerable<RechnungPosition> allOtherItems, long? kundeID, bool showKalkulationOnOpen)
        {
            InitializeComponent();
            vModel = new RechnungsPositionBearbeitenViewModel(item, allOtherItems, kundeID);
            this.DataContext = vModel;
            // The wrapper of the number rule is no part of the visual tree: it gets the other
            // positions and the edited one's SortIndex from the view model here.
            var numberUnusedWrapper = (NumberUnusedValidationRuleBindingWrapper)positionBox.Resources["numberUnusedWrapper"];
            numberUnusedWrapper.AllOtherItems = vModel.AllOtherItems;
            // The binding keeps the wrapper's SortIndex following the edited item, so the rule
            // sees the current value.
            BindingOperations.SetBinding(numberUnusedWrapper, NumberUnusedValidationRuleBindingWrapper.SortIndexProperty, new Binding(nameof(PositionBase.SortIndex)) { Source = vModel.Item });

            if(showKalkulationOnOpen)
            {
                TabControlHelper.SelectTabItemAfterLoad(tabControl, kalkulationTab);
            }
        }

        public ItemEditResult EditResult
        {
            get
            {
                // Flags stay at their default unless SetFlag ran before the dialog closed.
                return new ItemEditResult(DialogResult, vModel.UnsavedChanges, resultFlags);
            }
        }

        public void SetFlag(ResultFlags flags,bool closeDialog)
        {
            // Each call replaces the earlier flags rather than combining them; closing here sets
            // true even without unsaved changes.
            resultFlags = flags;
            if (closeDialog)
            {
                DialogResult = true;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // OK with nothing changed gives false, so the caller sees it like Cancel.
            DialogResult = vModel.UnsavedChanges;
        }
    }
}
