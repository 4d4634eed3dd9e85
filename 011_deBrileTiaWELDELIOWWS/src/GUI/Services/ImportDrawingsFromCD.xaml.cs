/*
 * A window whose code-behind only loads its XAML content and closes the window when Close_Click
 * fires.
 */
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Services {
    partial class ImportDrawingsFromCD : MahApps.Metro.Controls.MetroWindow {
        public ImportDrawingsFromCD() {
            this.InitializeComponent();
        }
        private void Close_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }
    }
}
