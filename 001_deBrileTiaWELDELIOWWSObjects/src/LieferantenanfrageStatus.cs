/*
 * States 0 to 3 of a Lieferantenanfrage, each with a LocalizedDescription key.
 */
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public enum LieferantenanfrageStatus
    {
        [LocalizedDescription("created")]
        Erstellt = 0,
        /// <summary>
        /// Value 1 records no feedback; values 2 and 3 split feedback into offer or cancellation,
        /// as their keys show.
        /// </summary>
        [LocalizedDescription("noFeedback")]
        KeineRueckmeldungErhalten = 1,
        [LocalizedDescription("receivedFeedbackWithOffer")]
        RueckmeldungMitAngebotErhalten = 2,
        [LocalizedDescription("receivedFeedbackWithCancellation")]
        RueckmeldungMitAbsageErhalten = 3,
    }
}
