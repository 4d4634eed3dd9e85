/*
 * Dialog for picking a single group. The constructor hands a list of group IDs to
 * GroupListEditViewModel, which becomes the data context and leaves those groups out. OK is
 * enabled only while an item is selected, and after the dialog closes, Group returns that
 * selection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using MahApps.Metro.Controls;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    /// <summary>
    /// Interaction logic for GroupAuswahl.xaml
    /// </summary>
    internal partial class GroupAuswahl : MetroWindow
    {
        private readonly GroupListEditViewModel vmode;

        /// <summary>
        /// Groups are reduced to their IDs, so both constructors end up with the same view model.
        /// </summary>
        public GroupAuswahl(IEnumerable<Group> blackist) : this(blackist.Select(g => g.ID))
        {
        }

        public GroupAuswahl(IEnumerable<long> blackist)
        {
            InitializeComponent();
            vmode = new GroupListEditViewModel(blackist);
            DataContext = vmode;
        }

        /// <summary>
        /// Returns null when nothing is selected or the item is not a Group.
        /// </summary>
        public Group Group => listView.SelectedItem as Group;

        private void Cancel_Click(object sender, RoutedEventArgs e) => DialogResult = false;

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ok.IsEnabled = listView.SelectedItem != null;
        }

        private void Ok_click(object sender, RoutedEventArgs e) => DialogResult = true;
    }
}
