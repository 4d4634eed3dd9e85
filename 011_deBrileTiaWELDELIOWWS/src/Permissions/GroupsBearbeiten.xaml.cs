/*
 * Window for editing groups, marked with the "editGroups" permission attribute; its code loads the
 * XAML and closes the window on a click.
 */
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    [PermissionAttribute("editGroups")]
    partial class GroupsBearbeiten : MahApps.Metro.Controls.MetroWindow
    {
        public GroupsBearbeiten()
        {
            InitializeComponent();
        }

        private void Close_click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
