/*
 * Code-behind for a MahApps Metro window whose constructor only loads the layout defined in its
 * XAML through InitializeComponent.
 */
using MahApps.Metro.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Debugging.Controls
{
    partial class GesamtkostenViewWindow : MetroWindow
    {
        public GesamtkostenViewWindow()
        {
            InitializeComponent();

        }
    }
}
