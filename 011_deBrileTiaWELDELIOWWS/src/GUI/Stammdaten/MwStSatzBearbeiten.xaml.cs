/*
 * Dialog that edits an MwStSatz through data binding and reports the user's choice via
 * DialogResult. The object passed in becomes the DataContext and is read back through the MwStSatz
 * property. The ok button is enabled only while the kuerzel box holds text.
 */
using System.Windows;
using System.Windows.Controls;

using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    /// <summary>
    /// Interaction logic for MwStSatzBearbeiten.xaml
    /// </summary>
    internal partial class MwStSatzBearbeiten
    {
        public MwStSatzBearbeiten()
        {
            InitializeComponent();
        }
    
        public MwStSatzBearbeiten(ref MwStSatz mwStSatz)
        {
            InitializeComponent();

            this.DataContext = mwStSatz;

            // When an existing object is passed in, its kuerzel cannot be changed in this dialog.
            kuerzel.IsEnabled = false;
        }


        /// <summary>
        /// The cast returns whatever the DataContext currently holds, including null if nothing was
        /// set.
        /// </summary>
        public MwStSatz MwStSatz => (MwStSatz)this.DataContext;
    

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            ok.IsEnabled = !string.IsNullOrEmpty(kuerzel.Text);
        }
    }
}
