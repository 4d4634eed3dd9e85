/*
 * Shows a dialog where the user picks one or more permissions from
 * PermissionManager.AllPermissions, leaving out those whose keys are in the list passed in. The
 * constructor builds the candidate list once. Each change to the search box rebuilds the list
 * view's items from that list. The caller reads SelectedItems after the OK button sets
 * DialogResult to true.
 */
namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    using de.BrileTia.Core;
    using MahApps.Metro.Controls;
    using MahApps.Metro.IconPacks;
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

    internal partial class SelectPermission : MetroWindow
    {
        /// <summary>
        /// Candidates are fixed at construction; the search filter only chooses which of them the
        /// list view shows.
        /// </summary>
        readonly List<PermissionInfo> permissions;

        public SelectPermission(IEnumerable<ulong> blackist)
        {
            InitializeComponent();

            permissions = new List<PermissionInfo>();
            foreach (KeyValuePair<ulong, PermissionInfo> kvp in PermissionManager.AllPermissions)
            {
                // A null list excludes nothing, so every permission becomes a candidate.
                if (blackist == null || !blackist.Contains(kvp.Key))
                    permissions.Add(kvp.Value);
            }

            GenerateItemsSource();
        }

        public List<PermissionInfo> SelectedItems
        {
            get
            {
                // Builds a new list on each read, so changing it does not alter the list view's
                // selection.
                var returnValue = new List<PermissionInfo>();
                foreach (PermissionInfo selected in listView.SelectedItems)
                {
                    returnValue.Add(selected);
                }
                return returnValue;
            }
        }

        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        void GenerateItemsSource()
        {
            // Returns early if called before the constructor has filled the field.
            if (permissions == null)
                return;

            string searchFor = searchTextBox.Text;
            if (!searchFor.IsNullOrWhiteSpace())
            {
                var filteredItems = new List<PermissionInfo>();
                foreach (PermissionInfo permissionInfo in this.permissions)
                {
                    // An item is kept if its resolved text contains the search case-insensitively
                    // or the decimal text of its key contains it; for example, "12" matches key
                    // 4123.
                    if (permissionInfo.ResolvedResourceString.IndexOf(searchFor, StringComparison.OrdinalIgnoreCase) < 0
                        && !permissionInfo.GeneratedKeyID.ToString().Contains(searchFor))
                        continue;

                    filteredItems.Add(permissionInfo);
                }

                listView.ItemsSource = filteredItems;
            }
            else
                listView.ItemsSource = this.permissions;
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // OK stays disabled while nothing is selected.
            ok.IsEnabled = listView.SelectedItem != null;
        }

        void Ok_click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void SearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            GenerateItemsSource();
        }
    }
}
