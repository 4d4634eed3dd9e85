/*
 * Modal dialog that edits a Land bound as its DataContext, and the Land property reads it back by
 * casting. OK is enabled only while the kuerzel box holds text.
 */
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.WELDELIO.WWS.Objects;
using MahApps.Metro.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    /// <summary>
    /// Interaction logic for LandBearbeiten.xaml
    /// </summary>
    partial class LandBearbeiten : MetroWindow
    {
        #region Constructors

        public LandBearbeiten()

        {
            this.InitializeComponent();
        }

        public LandBearbeiten(ref Land land)

        {
            this.InitializeComponent();

            this.DataContext = land;
            // The kuerzel of an existing Land is locked, so only its other fields can change.
            this.kuerzel.IsEnabled = false;
        }

        #endregion

        #region Publics

        /// <summary>
        /// Edits reach the bound object through bindings, so the caller reads them here after
        /// ShowDialog.
        /// </summary>
        public Land Land => (Land)this.DataContext;

        #endregion

        #region Handlers

        void Cancel_Click(object sender, RoutedEventArgs e)

        {
            this.DialogResult = false;
        }

        void Ok_Click(object sender, RoutedEventArgs e)

        {
            this.DialogResult = true;
        }

        void TextBox_TextChanged(object sender, TextChangedEventArgs e)

        {
            this.ok.IsEnabled = !string.IsNullOrEmpty(this.kuerzel.Text);
        }

        #endregion
    }
}
