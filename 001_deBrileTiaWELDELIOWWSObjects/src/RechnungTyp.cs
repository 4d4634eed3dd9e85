/*
 * Two bill kinds, each with a description key: Endrechnung as 0, which is the default, and
 * Teilrechnung as 1.
 */
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public enum RechnungTyp
    {
        [LocalizedDescription("finalBill")]
        Endrechnung = 0,
        [LocalizedDescription("partialBill")]
        Teilrechnung = 1,
    }
}
