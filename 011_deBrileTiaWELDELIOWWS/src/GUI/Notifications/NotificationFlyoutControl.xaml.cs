/*
 * Shows notifications in a flyout that starts its view model once the control has loaded and opens
 * itself when the view model reports newly added notifications, if the local settings ask for it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;
using Application = System.Windows.Application;

namespace de.BrileTia.WELDELIO.WWS.GUI.Notifications
{
    /// <summary>
    /// Ein Benachrichtigungs Flyout
    /// </summary>
    partial class NotificationFlyoutControl : NotificationFlyoutBase
    {

        #region Konstrukor
        /// <summary>
        /// Neue Instanz von <see cref="NotificationFlyoutControl"/>
        /// </summary>
        public NotificationFlyoutControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Events
        private void NotificationFlyoutBase_Loaded(object sender, RoutedEventArgs e)
        {
            vModel.Start();
        }

        private void vModel_NewNotificationsAdded(NotificationFlyoutViewModel source, LSGenericEventArgs<List<Notification>> e)
        {
            // The setting is read again for each batch, so a change applies to the next
            // notifications without reloading the control.
            if (LocalApplicationSettings.Current.Notification.OpenFlyoutOnNewNotification)
            {
                // This only opens the flyout and never closes it, so with the setting off the
                // flyout keeps its current state.
                IsOpen = true;
            }
        }
        #endregion
    }
}
