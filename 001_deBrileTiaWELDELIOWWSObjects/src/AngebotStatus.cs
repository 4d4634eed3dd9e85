/*
 * States of an Angebot numbered 0 to 5, each with a LocalizedDescription key. The values are set
 * explicitly, so reordering the members leaves their numbers unchanged.
 */
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public enum AngebotStatus
    {
        [LocalizedDescription("created")]
        Erstellt = 0,
        [LocalizedDescription("inquiryCreated")]
        AnfragenErstellt = 1,
        [LocalizedDescription("receivedFeedback")]
        RueckmeldungenErhalten = 2,
        [LocalizedDescription("offerSend")]
        AngebotVersendet = 3,
        [LocalizedDescription("offerRejected")]
        AngebotAbgelehnt = 4,
        [LocalizedDescription("offerAccepted")]
        AngebotAngenommen = 5,
    }
}
