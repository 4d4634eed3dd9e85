using System;
using de.BrileTia.Core.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// When due offers, orders and purchase orders are reported.
    /// </summary>
    [Serializable]
    public class SettingsNotificationInfo : NotifyBase
    {
        public int AssignmentIsDueDaysBefore { get; set; } = 3;

        /// <summary>Items due before this date are not reported; null reports all.</summary>
        public DateTime? IgnoreOlderthan { get; set; }

        public int LoadingLimitPerCategory { get; set; } = 100;

        /// <summary>Minutes between two checks.</summary>
        public int NotificationCheckTimeout { get; set; } = 5;

        public int OfferIsDueDaysBefore { get; set; } = 3;

        public bool OpenFlyoutOnNewNotification { get; set; } = true;

        public int OrderIsDueDaysBefore { get; set; } = 3;
    }
}
