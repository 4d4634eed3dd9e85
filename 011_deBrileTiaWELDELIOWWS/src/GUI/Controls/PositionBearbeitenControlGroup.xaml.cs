using de.BrileTia.WELDELIO.WWS.Objects;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    /// <summary>
    /// Interaction logic for PositionBearbeitenControlGroup.xaml
    /// </summary>
    public partial class PositionBearbeitenControlGroup : UserControl
    {
        #region Constructors
        /// <summary>
        /// Public, unlike most sibling controls, so it is reachable outside this assembly.
        /// </summary>
        public PositionBearbeitenControlGroup()
        {
            InitializeComponent();
        }
        #endregion
    }
}
