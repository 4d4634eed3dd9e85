/*
 * Brutto or Netto; Brutto is 0 and so the default value.
 */
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public enum EinzelpreisTyp
    {
        Brutto = 0,
        Netto = 1,
    }
}
