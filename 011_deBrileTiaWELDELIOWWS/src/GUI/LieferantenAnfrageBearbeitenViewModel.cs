/*
 * Holds the supplier inquiry and the offer or order position it belongs to, both fixed at
 * construction, for a view bound to them.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  internal class LieferantenAnfrageBearbeitenViewModel : NotifyBase
  {
    public LieferantenAnfrageBearbeitenViewModel(Lieferantenanfrage item, AngebotAuftragPosition angebotAuftragPosition)
    {
      Item = item;
      AngebotAuftragPosition = angebotAuftragPosition;
    }

    public AngebotAuftragPosition AngebotAuftragPosition { get; }

    public Lieferantenanfrage Item { get; }
  }
}
