/*
 * Shows a dialog over a view model for a Lieferantenanfrage and AngebotAuftragPosition, whose
 * three Take flags the caller reads after the dialog closes.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using MahApps.Metro.Controls;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  /// <summary>
  /// Interaction logic for TakeSupplierOfferToPositionFieldSelect.xaml
  /// </summary>
  internal partial class TakeSupplierOfferToPositionFieldSelect : MetroWindow
  {
    private readonly TakeSupplierOfferToPositionFieldSelectViewModel vModel;

    public TakeSupplierOfferToPositionFieldSelect(Lieferantenanfrage lieferantenanfrage, AngebotAuftragPosition position)
    {
      InitializeComponent();

      vModel = new TakeSupplierOfferToPositionFieldSelectViewModel(lieferantenanfrage, position);
      DataContext = vModel;
    }

    /// <summary>
    /// These getters pass through to the view model whatever DialogResult is, so a cancelled dialog
    /// still reports its flags.
    /// </summary>
    public bool TakeCalculation
    {
      get { return vModel.TakeCalculation; }
    }

    public bool TakeGueltigBis
    {
      get { return vModel.TakeGueltigBis; }
    }

    public bool TakeLieferzeitTage
    {
      get { return vModel.TakeLieferzeitTage; }
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
      // In a window opened with ShowDialog, setting DialogResult closes it and makes ShowDialog
      // return this value.
      DialogResult = false;
    }

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = true;
    }
  }
}
