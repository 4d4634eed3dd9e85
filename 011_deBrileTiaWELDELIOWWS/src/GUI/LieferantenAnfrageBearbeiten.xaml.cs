/*
 * Edits one Lieferantenanfrage in a modal window whose view model gets the inquiry and its
 * position. The constructor can replace the title, switch the header action buttons and open on
 * the calculation tab. OK and Cancel only set DialogResult; the window itself saves nothing.
 */
using System.Windows;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Interaktionslogik für LieferantenAnfrageBearbeiten.xaml
    /// </summary>
    internal partial class LieferantenAnfrageBearbeiten : MahApps.Metro.Controls.MetroWindow
    {
        private readonly LieferantenAnfrageBearbeitenViewModel vModel;

        public LieferantenAnfrageBearbeiten(Lieferantenanfrage item, bool changeCommandIsOpenKalkulationCommand,
            AngebotAuftragPosition angebotAuftragPosition, string title, bool showWindowHeaderNavigationButtons)
        {
            this.InitializeComponent();
            this.vModel = new LieferantenAnfrageBearbeitenViewModel(item, angebotAuftragPosition);
            this.DataContext = this.vModel;
            {
                // When the title is null, the title set in XAML stays.
                if (title != null)
                    this.Title = title;
            }

            this.windowHeader.EnableActionButtons = showWindowHeaderNavigationButtons;

            // Despite its name, this flag only decides here whether the window opens on the
            // calculation tab.
            if (changeCommandIsOpenKalkulationCommand) TabControlHelper.SelectTabItemAfterLoad(this.tabControl, this.kalkulationTab);
        }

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
