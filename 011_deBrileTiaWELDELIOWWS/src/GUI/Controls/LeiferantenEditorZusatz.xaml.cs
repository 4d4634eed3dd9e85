using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    /// <summary>
    /// Supplier part of the person editor: request contact and address, default last print page,
    /// specialties and tools, bound to the LieferantErstellenBearbeitenViewModel of the window.
    /// </summary>
    internal partial class LeiferantenEditorZusatz : UserControl
    {
        public LeiferantenEditorZusatz()
        {
            InitializeComponent();
        }
    }
}
