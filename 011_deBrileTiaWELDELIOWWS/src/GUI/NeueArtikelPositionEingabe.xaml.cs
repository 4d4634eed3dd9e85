/*
 * Modal window that lists article position items in a grid, binding it to a view model built from
 * the items and hiding optional columns according to constructor flags. OK and Cancel, or the
 * Return and Escape keys, set DialogResult, which closes the window when it was opened with
 * ShowDialog.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using MahApps.Metro.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaktionslogik für NeueArtikelPositionMengenEingabe.xaml
    /// </summary>
    partial class NeueArtikelPositionEingabe : MetroWindow
    {
        private readonly NeueArtikelPositionEingabeViewModel vModel;
        public NeueArtikelPositionEingabe(IEnumerable<IArtikelPositionItemEditResult> items, bool showForeiginPosition, bool showGuetepruefung, bool showVerpackungsstufe)
        {
            InitializeComponent();
            // Each false flag removes its column from this window's grid before the view model is
            // created and bound.
            if (!showForeiginPosition)
            {
                gridView.Columns.Remove(foreignPositionColumn);
            }
            if (!showGuetepruefung)
            {
                gridView.Columns.Remove(guetepruefungColumn);
            }
            if (!showVerpackungsstufe)
            {
                gridView.Columns.Remove(verpackungsstufeColumn);
            }
            vModel = new NeueArtikelPositionEingabeViewModel(items);
            DataContext = vModel;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void MetroWindow_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    DialogResult = false;
                    break;
                case Key.Return:
                    DialogResult = true; ;
                    break;
                default:
                    // Other keys return before Handled is set, so they still reach the focused
                    // control.
                    return;
            }
            e.Handled = true;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
