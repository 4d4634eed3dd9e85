using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    /// <summary>
    /// Interaction logic for TextbausteineBearbeiten.xaml
    /// </summary>
    internal partial class TextbausteineBearbeiten : UserControl
    {
        #region Constructors
        /// <summary>
        /// Only loads the XAML; this class defines no properties or handlers.
        /// </summary>
        public TextbausteineBearbeiten()
        {
            this.InitializeComponent();
        }
        #endregion
    }
}
