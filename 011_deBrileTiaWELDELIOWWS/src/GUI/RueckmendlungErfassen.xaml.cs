using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using MahApps.Metro.Controls;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaktionslogik für RueckmendlungErfassen.xaml
    /// </summary>
    internal partial class RueckmendlungErfassen : MetroWindow
    {
        /// <summary>
        /// The view model is created in XAML, so this code-behind only handles closing.
        /// </summary>
        public RueckmendlungErfassen()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }
    }
}
