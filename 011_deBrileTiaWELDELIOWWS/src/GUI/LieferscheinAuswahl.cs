/*
 * Single-select delivery note picker. An optional order number, null by default, is passed to the
 * delivery note selection info object.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  class LieferscheinAuswahl : AuswahlDialog<Lieferschein>
  {
    public LieferscheinAuswahl(long? auftragnummer = null)
      : base(AppEx.CurrentAppEx.FindString("deliveryNoteSelection"), false, WindowStartupLocation.CenterOwner, true)
    {
      AuswahlInfos = new AuswahlInfos.LieferscheinAuswahlInfos(auftragnummer);
    }
    public override Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }
  }
}
