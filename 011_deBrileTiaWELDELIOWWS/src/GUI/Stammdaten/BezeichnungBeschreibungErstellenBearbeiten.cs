/*
 * Modal dialog that edits any IBezeichnungBeschreibung object bound as its DataContext, so edits
 * go straight into that object. Create builds a new T through the CreateInstance extension on
 * typeof(T), passes it to Edit and returns it only when the user confirms. OK stays enabled only
 * while the bezeichnung box holds text.
 */
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;
using MahApps.Metro.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    /// <summary>
    /// Interaction logic for BezeichnungBeschreibungErstellenBearbeiten.xaml
    /// </summary>
    partial class BezeichnungBeschreibungErstellenBearbeiten : MetroWindow
    {
        #region Constructors

        public BezeichnungBeschreibungErstellenBearbeiten(string title, IBezeichnungBeschreibung element)

        {
            this.InitializeComponent();

            this.Title = title;
            this.DataContext = element;
        }

        #endregion

        #region Publics

        public static T Create<T>(string title) where T : IBezeichnungBeschreibung
        {
            T item = typeof(T).CreateInstance<T>();
            // On cancel the new item is dropped and default(T) is returned, which is null when T
            // is a class.
            return BezeichnungBeschreibungErstellenBearbeiten.Edit(title, item) == false ? default(T) : item;
        }

        public static bool Edit(string title, IBezeichnungBeschreibung bez)
        {
            var win = new BezeichnungBeschreibungErstellenBearbeiten(title, bez);
            // ShowDialog returns bool?, so both false and null count as not confirmed.
            return win.ShowDialog() == true;
        }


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
            // Only an empty box disables OK, so a single space already enables it.
            this.ok.IsEnabled = !string.IsNullOrEmpty(this.bezeichnung.Text);
        }

        #endregion
    }
}
