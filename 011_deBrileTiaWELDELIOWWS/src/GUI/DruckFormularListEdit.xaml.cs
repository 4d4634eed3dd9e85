using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using static de.BrileTia.UI.AppEx;
using MahApps.Metro.Controls;
using Microsoft.Win32;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaction logic for <see cref="DruckFormularAuswahl"/>
    /// </summary>
    internal partial class DruckFormularAuswahl : MetroWindow
    {
        /// <summary>
        /// The viewmodel
        /// </summary>
        private readonly DruckFormularListEditViewModel vModel;

        /// <summary>
        /// User selected a file directly
        /// </summary>
        private DruckFormular directSelectedForm;

        /// <summary>
        /// Create a chooser
        /// </summary>
        public DruckFormularAuswahl()
            : this(null, true)
        { }

        /// <summary>
        /// Create a chooser
        /// </summary>
        /// <param name="blackListForm">The selected form</param>
        public DruckFormularAuswahl(DruckFormular blackListForm) : this(blackListForm, false)
        {
        }

        /// <summary>
        /// Create a chooser
        /// </summary>
        /// <param name="blackListForm">The already selected form</param>
        /// <param name="allowDirectSelect"><see langword="true"/> to use the button to select a file system file</param>
        private DruckFormularAuswahl(DruckFormular blackListForm, bool allowDirectSelect = false)
        {
            InitializeComponent();
            // The form passed in is handed to the list view model. Only the public parameterless
            // constructor enables direct file selection.
            vModel = new DruckFormularListEditViewModel(blackListForm);

            DataContext = vModel;

            // Collapsed rather than hidden, so the button takes up no layout space when file
            // selection is not allowed.
            directSelectButton.Visibility = allowDirectSelect ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Result of the dialog or <see langword="null"/>
        /// </summary>
        public DruckFormular Formular => directSelectedForm ?? vModel.SelectedItem;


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
        /// Direct select a form from file system
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void File_Click(object sender, RoutedEventArgs e)
        {
            // The filter text comes from the "xamlFileFilter" resource string.
            var open = new OpenFileDialog() { Filter = CurrentAppEx.FindString("xamlFileFilter") };
            if (open.ShowDialog() == true)
            {
                // Builds a form that points at the chosen file. Bezeichnung is only the file name
                // and Inhalt is the full path, so "C:\Forms\invoice.xaml" gives the Bezeichnung
                // "invoice.xaml". Once set, this form takes precedence over the list selection in
                // Formular.
                directSelectedForm = new DruckFormular()
                {
                    Bezeichnung = open.SafeFileName,
                    InhalTyp = DruckInhaltType.Datei,
                    Inhalt = open.FileName
                };
                // Accepts and closes at once, without needing OK.
                DialogResult = true;
            }
        }

        /// <summary>
        /// React to selection in the list view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // OK is enabled only while a list item is selected, so an accepted dialog always has a
            // result.
            ok.IsEnabled = listView.SelectedItem is not null;
        }

        /// <summary>
        /// Accept the dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
