using System.Windows;
using MahApps.Metro.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Edits the default print forms per document type and the list of print forms.
    /// </summary>
    internal partial class EditPrintSettings : MetroWindow
    {
        public EditPrintSettings()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
