/*
 * States of a Bestellung numbered 0 to 5, each with a LocalizedDescription key.
 */
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public enum BestellungStatus
    {
        [LocalizedDescription("created")]
        Erstellt = 0,
        [LocalizedDescription("orderPrinted")]
        Gedruckt = 1,
        [LocalizedDescription("sent")]
        Gesendet = 2,
        [LocalizedDescription("confirmationReceived")]
        BestaetigungErhalten = 3,
        /// <summary>
        /// Value 4 is the last state with a German name; value 5 below is the only member named in
        /// English.
        /// </summary>
        [LocalizedDescription("receivedOrder")]
        LieferungErhalten = 4,
        /// <summary>
        /// Closed although the received amount differs from the ordered one.
        /// </summary>
        [LocalizedDescription("closedAmountMismatch")]
        ClosedAmountMismatch = 5,
    }
}
