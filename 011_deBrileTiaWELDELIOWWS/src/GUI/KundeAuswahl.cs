/*
 * Single-select customer picker centred on its owner. Its selection behaviour comes from the
 * customer selection info object created in the constructor.
 */
using System.Windows;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  class KundeAuswahl : AuswahlDialog<Kunde>
  {
    public KundeAuswahl() : base(AppEx.CurrentAppEx.FindString("customerSelection"), false, WindowStartupLocation.CenterOwner, true)
    {
      AuswahlInfos = new AuswahlInfos.KundeAuswahlInfos();
    }
    public override Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }
  }
}
