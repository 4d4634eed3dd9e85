/*
 * Code-behind for the window guarded by the editSuppliersSpecialties permission. It only builds
 * its XAML-defined content and closes when its close handler runs.
 */
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    [Permission("editSuppliersSpecialties")]
    partial class LieferantenFachgebieteBearbeiten
    {
        public LieferantenFachgebieteBearbeiten()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


    }
}
