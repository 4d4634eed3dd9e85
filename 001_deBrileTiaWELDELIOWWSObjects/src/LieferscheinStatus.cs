/*
 * States 0 to 4 of a Lieferschein. ZwischenrechnungErstellt uses the key billCreated, the same key
 * as AuftragStatus.RechnungErstellt.
 */
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public enum LieferscheinStatus
    {
        [LocalizedDescription("created")]
        Erstellt = 0,
        [LocalizedDescription("deliveryNotePrinted")]
        Gedruckt = 1,
        [LocalizedDescription("billCreated")]
        ZwischenrechnungErstellt = 2,
        [LocalizedDescription("sent")]
        Gesendet = 3,
        [LocalizedDescription("delivered")]
        Zugestellt = 4,
    }
}
