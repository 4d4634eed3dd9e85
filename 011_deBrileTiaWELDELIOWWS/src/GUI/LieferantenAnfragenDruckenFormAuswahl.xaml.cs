/*
 * Code-behind of a dialog that shows the given LieferantenAnfragePrintInfo items through its view
 * model and lets the user choose ShowInSingleDocument. OK closes it with true and Cancel with
 * false, and the caller then reads the choice.
 */
using de.BrileTia.Core;
using MahApps.Metro.Controls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaction logic for LieferantenAnfragenDruckenFormAuswahl.xaml
    /// </summary>
    internal partial class LieferantenanfragenDruckenFormAuswahl : MetroWindow
    {
        readonly LieferantenanfragenDruckenFormAuswahlViewModel vModel;


        public LieferantenanfragenDruckenFormAuswahl(IEnumerable<LieferantenAnfragePrintInfo> items)
        {
            InitializeComponent();
            vModel = new LieferantenanfragenDruckenFormAuswahlViewModel(items);
            this.DataContext = vModel;
        }

        /// <summary>
        /// Read from the view model on each call, so it gives the current choice, even after
        /// Cancel.
        /// </summary>
        public bool ShowInSingleDocument => vModel.ShowInSingleDocument;

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }


        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
