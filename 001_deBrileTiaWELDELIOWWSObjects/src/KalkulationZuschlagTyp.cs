/*
 * Two values: ProTeil as 0, which is the default, and Total as 1.
 */
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public enum KalkulationZuschlagTyp
    {
        ProTeil = 0,
        Total = 1,
    }
}
