/*
 * Modal text editor window: the caller passes the starting text to the constructor, shows the
 * window with ShowDialog, and reads the edited text back through Text once OK or Cancel has set
 * DialogResult and closed it.
 */
using MahApps.Metro.Controls;
using System;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaktionslogik für GuetepruefungTextEditDialog.xaml
    /// </summary>
    partial class GuetepruefungTextEditDialog : MetroWindow
    {
        public GuetepruefungTextEditDialog(string text)
        {
            InitializeComponent();
            textBox.Text = text;
        }

        public String Text
        {
            get
            {
                return textBox.Text;
            }
            set
            {
                textBox.Text = value;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
