/*
 * Two choices, each with a description key: Direkt as 0, which is the default value, and Datei as
 * 1.
 */
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public enum DruckInhaltType
    {
        [LocalizedDescription("direct")]
        Direkt = 0,
        [LocalizedDescription("file")]
        Datei = 1,
    }
}
