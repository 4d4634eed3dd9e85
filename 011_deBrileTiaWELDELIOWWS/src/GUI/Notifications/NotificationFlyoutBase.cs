using System.Windows;
using MahApps.Metro.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Notifications
{
    /// <summary>
    /// Base flyout that exposes an unread count for bindings in derived notification flyouts.
    /// </summary>
    internal abstract class NotificationFlyoutBase : Flyout
    {
        #region Other Members

        /// <summary>
        /// Nullable so that an unknown count can be kept apart from zero unread.
        /// </summary>
        public static readonly DependencyProperty NumberOfUnreadNotificationsProperty =
            DependencyProperty.Register("NumberOfUnreadNotifications", typeof(long?), typeof(NotificationFlyoutBase));

        /// <summary>
        /// Gets or sets the number of unread notifications.
        /// </summary>
        /// <value>
        /// The number of unread notifications.
        /// </value>
        public long? NumberOfUnreadNotifications
        {
            get => (long?) GetValue(NumberOfUnreadNotificationsProperty);
            set => SetValue(NumberOfUnreadNotificationsProperty, value);
        }

        #endregion Other Members
    }
}
