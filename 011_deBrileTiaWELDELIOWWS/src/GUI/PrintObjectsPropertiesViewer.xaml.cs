/*
 * Code-behind for the properties viewer; the constructor only builds the component tree defined in
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaktionslogik für PrintObjectsPropertiesViewer.xaml
    /// </summary>
    partial class PrintObjectsPropertiesViewer
    {
        public PrintObjectsPropertiesViewer()
        {
            InitializeComponent();
        }
    }
}
