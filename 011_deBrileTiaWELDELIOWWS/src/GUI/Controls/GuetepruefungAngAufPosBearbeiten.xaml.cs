using de.BrileTia.WELDELIO.WWS.Objects;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    /// <summary>
    /// Interaction logic for GuetepruefungAngAufPosBearbeiten.xaml
    /// </summary>
    internal partial class GuetepruefungAngAufPosBearbeiten : UserControl
    {
        #region Constructors
        /// <summary>
        /// Only loads the XAML; this class defines no properties or handlers.
        /// </summary>
        public GuetepruefungAngAufPosBearbeiten()
        {
            InitializeComponent();
        }
        #endregion
    }
}
