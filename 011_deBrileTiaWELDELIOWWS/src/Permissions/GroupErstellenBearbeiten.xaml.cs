/*
 * Dialog for creating or editing a group, bound to a GroupErstellenBearbeitenViewModel. The
 * parameterless constructor starts from a new Group. The buttons only set DialogResult and save
 * nothing. The caller reads Group after OK.
 */
using System.Windows;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using MahApps.Metro.Controls;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    /// <summary>
    /// Interaction logic for GroupErstellenBearbeiten.xaml
    /// </summary>
    internal partial class GroupErstellenBearbeiten : MetroWindow
    {
        private readonly GroupErstellenBearbeitenViewModel vModel;

        public GroupErstellenBearbeiten()
            : this(new Group())
        { }

        public GroupErstellenBearbeiten(Group group)
        {
            InitializeComponent();
            vModel = new GroupErstellenBearbeitenViewModel(group);
            DataContext = vModel;
        }

        public Group Group => vModel.Group;

        private void Cancel_Click(object sender, RoutedEventArgs e) => DialogResult = false;
        

        private void Ok_click(object sender, RoutedEventArgs e) => DialogResult = true;
    }
}
