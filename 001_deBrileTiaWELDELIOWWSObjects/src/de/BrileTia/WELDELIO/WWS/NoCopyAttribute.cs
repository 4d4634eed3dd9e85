#define WWS
#define Landmaschinen

using System;

namespace de.BrileTia.WELDELIO.WWS
{
    /// <summary>
    /// Identifiziert Properties, die (egal ob von der WWS UI oder durch Code) nicht kopiert werden sollen, z.B. Datenbank-IDs.
    /// </summary>
    public class NoCopyAttribute : Attribute
    {
    }
}
