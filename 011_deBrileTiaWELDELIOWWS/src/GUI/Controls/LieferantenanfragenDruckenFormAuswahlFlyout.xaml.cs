/*
 * Code-behind for a MahApps Metro flyout whose constructor only loads its XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    partial class LieferantenanfragenDruckenFormAuswahlFlyout : MahApps.Metro.Controls.Flyout
    {
        public LieferantenanfragenDruckenFormAuswahlFlyout()
        {
            InitializeComponent();
        }
    }
}
