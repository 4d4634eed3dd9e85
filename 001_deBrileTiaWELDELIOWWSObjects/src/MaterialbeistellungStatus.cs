/*
 * States 0 to 3. The last one, Fertig, carries the key receivedBack rather than a key named after
 * the member.
 */
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public enum MaterialbeistellungStatus
    {
        [LocalizedDescription("created")]
        Erstellt = 0,
        [LocalizedDescription("materialProvisionPrinted")]
        Gedruckt = 1,
        [LocalizedDescription("shipped")]
        Versendet = 2,
        [LocalizedDescription("receivedBack")]
        Fertig = 3,
    }
}
