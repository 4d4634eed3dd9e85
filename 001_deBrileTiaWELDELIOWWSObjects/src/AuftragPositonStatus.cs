/*
 * States of an order position numbered 0 to 7, each with an explicit value and a
 * LocalizedDescription key.
 */
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public enum AuftragPositonStatus
    {
        [LocalizedDescription("created")]
        Erstellt = 0,
        [LocalizedDescription("ordered")]
        Bestellt = 1,
        [LocalizedDescription("inMaterialProvision")]
        InMaterialbeistellung = 2,
        [LocalizedDescription("waitForProcessing")]
        AufVerarbeitungWarten = 3,
        [LocalizedDescription("interimStorage")]
        Zwischenlagerung = 4,
        /// <summary>
        /// The key inProduction is also used by AuftragStatus.InProduktion, so both enums share
        /// that text.
        /// </summary>
        [LocalizedDescription("inProduction")]
        InProuktion = 5,
        [LocalizedDescription("finished")]
        Fertig = 6,
        [LocalizedDescription("shipped")]
        Versendet = 7,
    }
}
