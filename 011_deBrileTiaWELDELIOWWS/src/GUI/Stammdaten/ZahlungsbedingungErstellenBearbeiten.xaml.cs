/*
 * Dialog for creating or editing a ZahlungsBedingung that is bound as the DataContext. Ok and
 * cancel set DialogResult, which closes the dialog when it was opened with ShowDialog.
 */
using System.Windows;
using System.Windows.Controls;

using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    /// <summary>
    /// Interaction logic for ZahlungsbedingungBearbeiten.xaml
    /// </summary>
    internal partial class ZahlungsbedingungErstellenBearbeiten
    {
        public ZahlungsbedingungErstellenBearbeiten()
        {
            InitializeComponent();
        }

        public ZahlungsbedingungErstellenBearbeiten(ref ZahlungsBedingung zb)
        {
            InitializeComponent();

            this.DataContext = zb;

            // Passing an object means it is being edited, so its kuerzel box is locked.
            kuerzel.IsEnabled = false;
        }

        /// <summary>
        /// With the parameterless constructor, this returns whatever the DataContext holds.
        /// </summary>
        public ZahlungsBedingung ZahlungsBedingung => (ZahlungsBedingung)this.DataContext;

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
            // Ok is enabled only while kuerzel holds text.
            ok.IsEnabled = !string.IsNullOrEmpty(kuerzel.Text);
        }
    }
}
