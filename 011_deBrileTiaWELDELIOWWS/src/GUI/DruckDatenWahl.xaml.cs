/*
 * Shows a modal dialog where the user chooses print forms for a document, bound to a view model
 * built from the given name and selection data. The OK button stays enabled only while a Document
 * is chosen; this is checked once on load and again whenever the data reports a change to
 * Document. Escape cancels, and Return accepts only when OK is enabled. On OK, a ticked default
 * checkbox also stores the chosen form IDs as defaults under the data's Key.
 */
namespace de.BrileTia.WELDELIO.WWS.GUI
{
    using System.Windows;

    internal partial class DruckDatenWahl
    {
        private readonly DruckDatenWahlViewModel vModel;

        public DruckDatenWahl(string documentName, PrintFormSelectionData data)
        {
            InitializeComponent();
            vModel = new DruckDatenWahlViewModel(documentName, data);
            // The handler is attached to the passed-in data object, so later selection changes
            // keep the OK button in sync.
            data.PropertyChanged += Data_PropertyChanged;
            DataContext = vModel;
        }

        public PrintFormSelectionData Data
        {
            get
            {
                return vModel.Data;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Document")
            {
                ok.IsEnabled = vModel.Data.Document != null;
            }
        }

        private void MetroWindow_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case System.Windows.Input.Key.Escape:
                    DialogResult = false;
                    break;
                case System.Windows.Input.Key.Return:
                    // Return mirrors the OK button, so the keyboard cannot accept the dialog while
                    // no Document is chosen.
                    if (ok.IsEnabled)
                    {
                        DialogResult = true;
                    }
                    break;
            }
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // PropertyChanged fires only on later changes, so the handler runs once by hand to set
            // OK for a Document chosen before the dialog opened.
            Data_PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Document"));
        }

        private void Ok_click(object sender, RoutedEventArgs e)
        {
            if (setAsDefaultCheckBox.IsChecked == true)
            {
                // The stored defaults are loaded fresh, changed for this Key and saved whole; an
                // unset page gives a null ID, which clears an earlier default.
                var data = DefaultPrintSettings.LoadDefaultPrintSettings();
                var form = data.GetForm(vModel.Data.Key);
                form.FirstPageID = vModel.Data.FirstPage?.ID;
                form.DocumentID = vModel.Data.Document?.ID;
                form.LastPageID = vModel.Data.LastPage?.ID;
                form.TextBlockPageID = vModel.Data.TextBlockPage?.ID;
                DefaultPrintSettings.SaveDefaultPrintSettings(data);
            }

            DialogResult = true;
        }
    }
}
