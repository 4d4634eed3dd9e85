using System.Windows;
using System.Windows.Controls;

using de.BrileTia.Core.UI;
using MahApps.Metro.Controls;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaction logic for AuftragPositionMengeUsedListViewModelAuswahl.xaml
    /// </summary>
    internal partial class AuftragPositionMengeUsedListViewModelAuswahl : MetroWindow
    {
        private readonly AuftragPositionMengeUsedListViewModel vModel;

        /// <summary>
        /// Read after the dialog returns true.
        /// </summary>
        public AuftragPositionMengeUsed SelectedItem => vModel.SelectedItem;

        /// <summary>
        /// Only subclasses can create this window. DataContext is set after InitializeComponent so
        /// that the XAML bindings to Items and SelectedItem resolve against vModel.
        /// </summary>
        protected AuftragPositionMengeUsedListViewModelAuswahl(string title, AuftragPositionMengeUsedListViewModel vModel)
        {
            InitializeComponent();
            Title = title;
            this.vModel = vModel;

            DataContext = vModel;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void EnableDisableOK()
        {
            ok.IsEnabled = GetNewOkIsEnabledValue();
        }

        /// <summary>
        /// OK is enabled only for a selected row with a quantity above zero. No selection or a
        /// quantity of zero keeps it disabled.
        /// </summary>
        private bool GetNewOkIsEnabledValue()
        {
            var selectedItem = listView.SelectedItem as AuftragPositionMengeUsed;

            if (selectedItem == null)
                return false;

            if (selectedItem.TakeFromMenge > 0)
                return true;

            return false;
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EnableDisableOK();
        }

        /// <summary>
        /// Editing a quantity does not change the selection, so the OK state is re-checked here as
        /// well.
        /// </summary>
        private void NumericUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            EnableDisableOK();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
