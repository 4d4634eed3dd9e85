/*
 * A notification for one database row, identified by its ID. Execute sends that ID to the window
 * type given as the type argument. Two notifications are equal only if both come from the same
 * source, are of this closed type and share the ID; the flyout uses this to tell new entries from
 * ones it already shows.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.UI;
using de.BrileTia.WELDELIO.WWS.GUI.Notifications.Sources;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI.SaveWindowState.PredefinedElements;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Notifications
{
    internal class NotificationMappableObjectID<TWindowCommandTargetWindow> : Notification where TWindowCommandTargetWindow : Window, IWindowCommandReceiver<long>
    {
        /// <summary>
        /// Filled by the mapper from the query column that each source aliases to ID.
        /// </summary>
        [Mappable]
        public long ID { get; set; }

        public override bool Equals(Notification other)
        {
            if(other == null) { return false; }
            // Notifications from different sources never match, even when their IDs are equal.
            if(Source != other.Source) { return false; }

            if (!(other is NotificationMappableObjectID<TWindowCommandTargetWindow> item)) { return false; }

            return this.ID == item.ID;
        }

        public override void Execute(object parameter)
        {
            AppEx.CurrentAppEx.SendCommandToWindow<TWindowCommandTargetWindow, long>(ID);
        }
    }
}
