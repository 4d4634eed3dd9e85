namespace de.BrileTia.WELDELIO.WWS.GUI
{
    using de.BrileTia.WELDELIO.WWS.Objects;
    using de.BrileTia.WELDELIO.WWS.Resources;
    using System.Collections.Generic;
    using System.Windows;

    internal partial class RechnungPositionBearbeiten : IHaveItemEditResult
    {
        private readonly RechnungsPositionBearbeitenViewModel vModel;
        /// <summary>
        /// Stays at its default until SetFlag is called and goes into EditResult unchanged.
        /// </summary>
        private ResultFlags resultFlags; 

        public RechnungPositionBearbeiten(RechnungPosition item, IEnumerable<RechnungPosition> allOtherItems, long? kundeID, bool showKalkulationOnOpen)
        {
            InitializeComponent();
            vModel = new RechnungsPositionBearbeitenViewModel(item, allOtherItems, kundeID);
            this.DataContext = vModel;

            if(showKalkulationOnOpen)
            {
                TabControlHelper.SelectTabItemAfterLoad(tabControl, kalkulationTab);
            }
        }

        public ItemEditResult EditResult
        {
            get
            {
                // Reads DialogResult, which is null while the dialog is still open.
                return new ItemEditResult(DialogResult, vModel.UnsavedChanges, resultFlags);
            }
        }

        public void SetFlag(ResultFlags flags,bool closeDialog)
        {
            resultFlags = flags;
            if (closeDialog)
            {
                // Closes the dialog as confirmed whether or not there are unsaved changes.
                DialogResult = true;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // OK without changes sets DialogResult to false, so the caller sees it as a cancel.
            DialogResult = vModel.UnsavedChanges;
        }
    }
}
