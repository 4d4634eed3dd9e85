/*
 * States of an Auftrag numbered 0 to 4. The keys created and billCreated also appear in other
 * status enums here, so those texts are shared.
 */
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public enum AuftragStatus
    {
        [LocalizedDescription("created")]
        Erstellt = 0,
        [LocalizedDescription("inProduction")]
        InProduktion = 1,
        [LocalizedDescription("billCreated")]
        RechnungErstellt = 2,
        [LocalizedDescription("delivered")]
        Ausgeliefert = 3,
        [LocalizedDescription("closed")]
        Geschlossen = 4,
    }
}
