using System;
using de.BrileTia.Core.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [Serializable]
    public class SettingsItemHandelingInfo : NotifyBase
    {
        /// <summary>Format of shown position numbers; null uses the default.</summary>
        public string PositionStringFormat { get; set; }
    }
}
