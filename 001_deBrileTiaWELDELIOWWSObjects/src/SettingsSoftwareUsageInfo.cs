using System;
using de.BrileTia.Core.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Defaults for new records and how windows open.
    /// </summary>
    [Serializable]
    public class SettingsSoftwareUsageInfo : NotifyBase
    {
        /// <summary>Skonto in percent for new calculations.</summary>
        public double DefaultSkonto { get; set; }

        /// <summary>ID of the Mengeneinheit for new calculations.</summary>
        public long? DefaultUnitType { get; set; }

        /// <summary>Kuerzel of the MwSt rate for new calculations.</summary>
        public string DefaultVatRate { get; set; }

        public bool ReopenAtLastItem { get; set; }

        public bool ReopenLastWindows { get; set; }

        /// <summary>ID of the FirmenInfo printed when a form names none.</summary>
        public long? StandartFirma { get; set; }
    }
}
