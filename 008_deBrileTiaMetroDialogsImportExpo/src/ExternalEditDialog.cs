using de.BrileTia.Metro.Dialogs.ImportExport.Sources;
using MahApps.Metro.Controls;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    /// <summary>
    /// A window that shows an object through its edit template, e.g. a child source of a group.
    /// </summary>
    public class ExternalEditDialog : MetroWindow
    {
        public ExternalEditDialog(string title, DataTemplate editTemplate, object item)
        {
            Title = title;
            Content = new ContentControl { Content = item, ContentTemplate = editTemplate, Margin = new Thickness(8) };
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            ImportControlHelper.SetIsExternalEditDialog(this, true);
        }
    }
}
