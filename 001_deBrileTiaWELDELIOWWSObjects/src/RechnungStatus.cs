/*
 * States 0 to 3 of a Rechnung, from creation to payment, each tagged with a LocalizedDescription
 * key.
 */
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public enum RechnungStatus
    {
        [LocalizedDescription("created")]
        Erstellt = 0,
        [LocalizedDescription("billPrinted")]
        Gedruckt = 1,
        [LocalizedDescription("waitingForPayment")]
        AufZahlungWarten = 2,
        [LocalizedDescription("payed")]
        Bezahlt = 3,
    }
}
