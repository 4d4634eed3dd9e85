using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using de.BrileTia.UI;
using System.Windows.Media.Effects;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Bearbeitendialog for <see cref="DruckFormular"/>
    /// </summary>
    internal partial class DruckFormularBearbeiten : MetroWindow
    {
        /// <summary>
        /// The viewmodel
        /// </summary>
        private readonly DruckFormularBearbeitenViewModel vModel;

        /// <summary>
        /// Create a new editdialog
        /// </summary>
        public DruckFormularBearbeiten()
            : this(new DruckFormular())
        {
        }

        /// <summary>
        /// Create a new editdialog for <paramref name="form"/>
        /// </summary>
        /// <param name="form"></param>
        public DruckFormularBearbeiten(DruckFormular form)
            : base()
        {
            // The model is wrapped in a view model, and its Item is watched so that the OK button
            // follows every edit.
            InitializeComponent();
            vModel = new DruckFormularBearbeitenViewModel(form);
            vModel.Item.PropertyChanged += VModelItem_PropertyChanged;
            this.DataContext = vModel;

            // Predefined forms are shown read-only. The OK caption and the header come from
            // resource keys, and the shared size scope is switched off so the buttons are no
            // longer sized together.
            if (form.IsPredefinedForm)
            {
                ok.SetResourceReference(ContentProperty, @"editPrintFormCanNotEditPredefined");
                header.SetResourceReference(ContentProperty, @"predefined");
                buttonGrid.SetValue(Grid.IsSharedSizeScopeProperty, false);
            }
            // Sets the initial state, because PropertyChanged only fires on later edits.
            UpdateOkIsEnabled();
        }

        /// <summary>
        /// Result of the dialog or <see langword="null"/>
        /// </summary>
        public DruckFormular Form => vModel.Item;


        /// <summary>
        /// Cancel the dialog, when cancel button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Accept the dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
        private void UpdateOkIsEnabled()
        {
            // OK needs a non-blank Bezeichnung or a non-blank Inhalt, and is never enabled for
            // predefined forms. For example, a Bezeichnung of "  " with a null Inhalt keeps it
            // disabled.
            ok.IsEnabled = (!string.IsNullOrWhiteSpace(vModel.Item.Bezeichnung) || !string.IsNullOrWhiteSpace(vModel.Item.Inhalt)) && !vModel.Item.IsPredefinedForm;
        }
        private void VModelItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateOkIsEnabled();
        }

    }

}
