/*
 * Single-select order picker centred on its owner. An optional order ID and a list of allowed IDs
 * are passed to the order selection info object.
 */
using System.Collections.Generic;
using System.Windows;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  class BestellungAuswahl : AuswahlDialog<Bestellung>
  {
    /// <summary>
    /// Passes null for both the order ID and the list.
    /// </summary>
    public BestellungAuswahl()
      : this(null)
    {
    }
    public BestellungAuswahl(long? auftragID)
      : this(auftragID, null)
    {
    }

    /// <summary>
    /// The second base argument is the multi-select flag, fixed to false here.
    /// </summary>
    public BestellungAuswahl(long? auftragID, List<long> whiteList)
         : base(AppEx.CurrentAppEx.FindString("selectOrder"), false, WindowStartupLocation.CenterOwner, true)
    {
      AuswahlInfos = new AuswahlInfos.BestellungAuswahlInfos(auftragID, whiteList);
    }
    public override Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }
  }
}
