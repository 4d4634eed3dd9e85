/*
 * Serializable settings for open quality checks: two date ranges and a flag for showing only
 * unchecked entries.
 */
using de.BrileTia.WELDELIO.WWS.GUI;
using System;

namespace de.BrileTia.WELDELIO.WWS.WindowSettings
{
    [Serializable]
    public class OffeneGuetepruefungenSettings
    {
        public DateTimeRange CheckedOnRange { get; set; }
        public DateTimeRange CheckOnRange { get; set; }
        public bool JustUnchecked { get; set; }
    }
}
