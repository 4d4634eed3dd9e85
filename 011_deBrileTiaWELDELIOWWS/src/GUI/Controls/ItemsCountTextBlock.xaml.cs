using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    /// <summary>
    /// Interaction logic for ItemsCountTextBlock.xaml
    /// </summary>
    internal partial class ItemsCountTextBlock : UserControl
    {
        #region Constructors
        /// <summary>
        /// Only loads the XAML; this class defines no properties or handlers.
        /// </summary>
        public ItemsCountTextBlock()
        {
            InitializeComponent();
        }
        #endregion
    }
}
