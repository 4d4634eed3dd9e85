/*
 * Dialog that edits a Werkzeug held in vModel, which is also the DataContext, so bindings and the
 * button handlers change the same object the caller passed in. The article and supplier pickers
 * copy the chosen item's ID and display name into the model. The clear buttons null the two dates,
 * and ok is enabled only while kuerzel has text.
 */
using System.Windows;
using System.Windows.Controls;

using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    /// <summary>
    /// Interaction logic for WerkzeugBearbeiten.xaml
    /// </summary>
    internal partial class WerkzeugBearbeiten
    {
        private readonly Werkzeug vModel;


        /// <summary>
        /// Without an argument, the dialog edits a new Werkzeug, which the caller reads back
        /// through the Werkzeug property.
        /// </summary>
        public WerkzeugBearbeiten() : this(new Werkzeug())
        {
            
        }

        public WerkzeugBearbeiten(Werkzeug werkzeug)
        {
            InitializeComponent();

            vModel = werkzeug;

            this.DataContext = vModel;
        }



        public Werkzeug Werkzeug => vModel;


        private void ArtikelAendern_Click(object sender, RoutedEventArgs e)
        {
            var vArtikelAuswahl = new ArtikelAuswahl(false, false);

            // Any result other than true, such as cancel or closing the picker, leaves the model
            // unchanged.
            if (vArtikelAuswahl.ShowDialog() != true)
                return;

            // Both the ID and the shown name are copied, so the stored key and the displayed text
            // stay in step.
            vModel.ArtikelID = vArtikelAuswahl.SelectedItem.ID;

            vModel.ArtikelBezeichnung = vArtikelAuswahl.SelectedItem.Bezeichnung;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void ClearDatum_Click(object sender, RoutedEventArgs e)
        {
            // Setting the date to null empties it instead of keeping the old value.
            vModel.Datum = null;
        }

        private void ClearLastCheckedDatum_Click(object sender, RoutedEventArgs e)
        {
            vModel.LetztePruefung = null;
        }

        private void LieferantAendern_Click(object sender, RoutedEventArgs e)
        {
            var vLieferantAuswahl = new LieferantAuswahl();

            if (vLieferantAuswahl.ShowDialog() != true)
                return;

            vModel.LagerLieferant = vLieferantAuswahl.SelectedItem.ID;

            vModel.LieferantName = vLieferantAuswahl.SelectedItem.Name;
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
