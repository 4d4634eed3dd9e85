using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Tells whether a header record is an offer or an order; stored as its number.
    /// </summary>
    public enum AngebotAuftragType
    {
        [LocalizedDescription("offer")]
        Angebot = 0,
        [LocalizedDescription("assignment")]
        Auftrag = 1,
    }
}
