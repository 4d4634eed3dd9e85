using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    /// <summary>
    /// Customer part of the person editor: tax rate and payment term, bound to the
    /// KundeErstellenBearbeitenViewModel of the window.
    /// </summary>
    internal partial class KundenEditorZusatz : UserControl
    {
        public KundenEditorZusatz()
        {
            InitializeComponent();
        }
    }
}
