/*
 * Code-behind for the Calculation view; it only loads its components.
 */
using System.Windows;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Playground
{
    /// <summary>
    /// Interaction logic for Calculation.xaml
    /// </summary>
    internal partial class Calculation
    {
        public Calculation()
        {
            InitializeComponent();
        }
    }
}
