/*
 * Saves and restores which notification source groups the flyout shows expanded. Get records the
 * SourceName of every expanded source in the view model; Restore sets each source's IsExpanded
 * according to whether its name is in the saved list. Both do nothing when the flyout's
 * DataContext is not a NotificationFlyoutViewModel.
 */
using de.BrileTia.Core;
using de.BrileTia.UI.SaveWindowState;
using de.BrileTia.UI.SaveWindowState.PredefinedElements;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace de.BrileTia.WELDELIO.WWS.GUI.Notifications
{
    [Serializable]
    public class NotificationFlyoutWindowStatesElement : StateElement
    {
        private List<string> _ExpandedGroups;

        public List<string> ExpandedGroups
        {
            get
            {
                // Created on first read, so callers never see null, even after the setter was
                // given null.
                if (_ExpandedGroups == null) { _ExpandedGroups = new List<string>(); }
                return _ExpandedGroups;
            }
            set
            {
                _ExpandedGroups = value;
            }
        }
    }

    internal class NotificationFlyoutWindowStatesHandler : FrameworkElementHandlerBase<NotificationFlyoutBase, NotificationFlyoutWindowStatesElement>
    {
        protected override NotificationFlyoutWindowStatesElement Get(NotificationFlyoutBase obj)
        {
            // Returns null when the DataContext is missing or of another type.
            NotificationFlyoutViewModel vm = (obj as NotificationFlyoutBase)?.DataContext as NotificationFlyoutViewModel;

            if (vm == null) { return null; }

            NotificationFlyoutWindowStatesElement element = new NotificationFlyoutWindowStatesElement();

            foreach (var source in vm.Sources)
            {
                // Sources are stored by their display name, SourceName, which Restore compares
                // against.
                if (source.IsExpanded) { element.ExpandedGroups.Add(source.SourceName); }
            }

            return element;
        }

        protected override void Restore(NotificationFlyoutBase obj, NotificationFlyoutWindowStatesElement data)
        {
            NotificationFlyoutViewModel vm = (obj as NotificationFlyoutBase)?.DataContext as NotificationFlyoutViewModel;
            // An empty list leaves the current flags unchanged, so a saved state with no group
            // expanded does not collapse anything.
            if (vm == null || data == null || data.ExpandedGroups.IsEmpty()) { return; }

            foreach (var source in vm.Sources)
            {
                // Every source is set, so a group whose name is missing from the list is
                // collapsed.
                source.IsExpanded = data.ExpandedGroups.Contains(source.SourceName);
            }
        }
    }
}
