/*
 * Main window that lays out tiles and menu items for opening the program's windows, and enables
 * its own functions by the logged-in user's permissions. EnumerateOpenWindowTiles is the shared
 * walk over every window opener. Searching for a window, reopening saved windows and recording
 * open ones all go through it. Before the window state is saved, the types of open windows are
 * stored in the state's Additional slot. On the first activation, windows of those types are
 * opened again. Two handlers unsubscribe themselves so they run only once.
 */
using de.BrileTia.Core;
using de.BrileTia.Data;
using de.BrileTia.WELDELIO.WWS.Helper;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.WELDELIO.WWS.WindowSettings;
using de.BrileTia.Metro.Controls;
using de.BrileTia.UI;
using de.BrileTia.UI.Controls;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.UI.SaveWindowState;
using MahApps.Metro.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    [Permission("settings")]
    [Permission("printSettings")]
    [Permission("exportPermissionList")]
    [DebugPermission]
    partial class MainWindow : MetroWindow
    {
        readonly SaveWindowStates windowStatesHandler;

        public MainWindow()
        {
            InitializeComponent();
            Loaded += MetroWindow_LoadedSingleFire;
            // Reopening waits for activation rather than construction, so saved windows open after
            // the main window is up.
            Activated += MainWindow_ActivatedSingleFire;

            windowStatesHandler = SaveWindowStates.GetSaveWindowStates(this, true);
            // Hooked before any save, so the open-window list is current whenever the state is
            // written.
            windowStatesHandler.PreviewSaveEvent += WindowStatesHandler_PreviewSaveEvent;

            // The button text follows the current user's display name through a binding, so a
            // login change updates it without code here.
            changeUserButton.SetBinding(ContentProperty, new Binding("CurrentUser.Anzeigename")
            {
                Source = PermissionManager.Current
            });
            UpdatePermissions();
            // PermissionManager may raise PropertyChanged off the UI thread; Dispatcher.Invoke
            // runs the update on the window's thread, where the controls may be touched.
            PermissionManager.Current.PropertyChanged += (s, e) => Dispatcher.Invoke(UpdatePermissions);
        }

        /// <summary>
        /// Returns the window of the first opener whose window type equals TTargetWindow, opening
        /// it through that opener. Returning false stops the walk at the first match. A
        /// WindowAccessWrapper is unwrapped to its Window. Null comes back when no opener matches
        /// or the cast fails.
        /// </summary>
        internal TTargetWindow SendCommandToWindowOpenNewWindow<TTargetWindow, TParam>() where TTargetWindow : Window, IWindowCommandReceiver<TParam>
        {
            TTargetWindow window = null;
            EnumerateOpenWindowTiles(tile =>
            {
                var candidateType = tile.GetWindowType();
                if (typeof(TTargetWindow) == candidateType)
                {
                    var access = tile.OpenWindow();
                    if(access is WindowAccessWrapper<Window> wrapper)
                        window = wrapper.Window as TTargetWindow;
                    else
                        window = access as TTargetWindow;
                    return false;
                }

                return true;
            });

            return window;
        }

        private void About_Click(object sender, RoutedEventArgs e)
        {
            new About().ShowDialog();
        }

        private void ChangePassword_Click(object sender, RoutedEventArgs e)
        {
            var cp = new de.BrileTia.WELDELIO.WWS.Permissions.ChangePassword();
            cp.ShowDialog();
        }

        private void ChangeUserButton_Click(object sender, RoutedEventArgs e)
        {
            PermissionManager.Current.Login(false);
        }

        private void DebugTile_Click(object sender, RoutedEventArgs e)
        {
            debugTile.ContextMenu.PlacementTarget = debugTile;
            debugTile.ContextMenu.IsOpen = true;
        }

        private void EditGroups_Click(object sender, RoutedEventArgs e)
        {
            var cp = new de.BrileTia.WELDELIO.WWS.Permissions.GroupsBearbeiten();
            cp.ShowDialog();
        }

        private void EditUsers_Click(object sender, RoutedEventArgs e)
        {
            new de.BrileTia.WELDELIO.WWS.Permissions.UserBearbeiten().ShowDialog();
        }

        /// <summary>
        /// Expects every child of panelHolder to be a GroupBox whose Content is a StackPanel of
        /// Tiles, since the casts throw otherwise. An OpenWindowTile is itself an opener, so its
        /// context menu is skipped. Other tiles contribute each OpenWindowMenuItem in their context
        /// menu. A callback returning false ends the whole walk, not just the current group.
        /// </summary>
        private void EnumerateOpenWindowTiles(Func<IWindowOpener, bool> callback)
        {
            foreach (GroupBox child in panelHolder.Children)
            {
                foreach (Tile tile in ((StackPanel)child.Content).Children)
                {
                    switch (tile)
                    {
                        case OpenWindowTile windowTile:
                            if (!callback(windowTile as IWindowOpener))
                                return;
                            continue;
                    }

                    if (tile.ContextMenu is not null)
                    {
                        foreach (object menuItem in tile.ContextMenu.Items)
                        {
                            switch (menuItem)
                            {
                                case OpenWindowMenuItem windowMenuItem:
                                    if (!callback(windowMenuItem as IWindowOpener))
                                        return;
                                    continue;
                            }
                        }
                    }
                }
            }
        }

        private void MainWindow_ActivatedSingleFire(object sender, EventArgs e)
        {
            // Removed first so the reopen runs on the first activation only, not each time the
            // window regains focus.
            Activated -= MainWindow_ActivatedSingleFire;

            if (App.Config.SoftwareUsage.ReopenLastWindows)
            {
                var additional = windowStatesHandler.States?.Additional;
                // Nothing is reopened unless the saved data is a MainWindowSettings with at least
                // one entry.
                if (additional is MainWindowSettings mws && mws.OpenWindows is not null && mws.OpenWindows.Count > 0)
                {
                    EnumerateOpenWindowTiles((tile) =>
                    {
                        // Matching is by window type only. Two openers for the same type would
                        // both open it.
                        if (mws.OpenWindows.Contains(w => w.Type == tile.GetWindowType()))
                        {
                            tile.OpenWindow();
                        }

                        return true;
                    });
                }
            }
        }

        private void MetroWindow_LoadedSingleFire(object sender, RoutedEventArgs e)
        {
            Loaded -= MetroWindow_LoadedSingleFire;

            // Fixes the size that SizeToContent produced for the first layout, then switches to
            // manual sizing so later content changes no longer resize the window.
            Width = ActualWidth;
            Height = ActualHeight;

            SizeToContent = SizeToContent.Manual;
        }

        private void PrintSettings_Click(object sender, RoutedEventArgs e)
        {
            new EditPrintSettings().ShowDialog();
        }

        private void Settings_Click(object sender, RoutedEventArgs e)
        {
            // Settings are validated again only when the edit dialog reports a change.
            if (App.EditSettings())
                App.ValidateSettingsAsync();
        }

        private void ShowNotificationsButton_Click(object sender, RoutedEventArgs e)
        {
            notificationFlyout.IsOpen = true;
        }

        /// <summary>
        /// Before the window state is saved, records the type of every window currently open
        /// through a tile or menu item. An empty list, or the reopen option switched off, stores
        /// null so nothing is reopened next time.
        /// </summary>
        /// <summary>
        /// The main window's own functions follow the permissions of the logged-in user.
        /// </summary>
        private void UpdatePermissions()
        {
            var pm = PermissionManager.Current;
            // The keys match the Permission attributes on this class. Renaming one without the
            // other leaves its control disabled.
            settingsButton.IsEnabled = pm.UserHasPermission(typeof(MainWindow), "settings");
            printSettingsButton.IsEnabled = pm.UserHasPermission(typeof(MainWindow), "printSettings");
            exportPermissionListButton.IsEnabled = pm.UserHasPermission(typeof(MainWindow), "exportPermissionList");
            debugTile.IsEnabled = pm.UserHasPermission(typeof(MainWindow), DebugPermissionAttribute.DebugKey);
            // The user menu's windows carry their own permissions, checked as the tiles do.
            changePasswordMenuItem.IsEnabled = pm.UserMayOpen(typeof(de.BrileTia.WELDELIO.WWS.Permissions.ChangePassword));
            editUsersMenuItem.IsEnabled = pm.UserMayOpen(typeof(de.BrileTia.WELDELIO.WWS.Permissions.UserBearbeiten));
            editGroupsMenuItem.IsEnabled = pm.UserMayOpen(typeof(de.BrileTia.WELDELIO.WWS.Permissions.GroupsBearbeiten));
        }

        /// <summary>
        /// Runs before the state is written, so whatever Additional holds when this returns is what
        /// gets saved.
        /// </summary>
        private void WindowStatesHandler_PreviewSaveEvent(SaveWindowStates source, LSGenericEventArgs<StateObject> e)
        {
            if (App.Config.SoftwareUsage.ReopenLastWindows)
            {
                var mws = new MainWindowSettings()
                {
                    OpenWindows = []
                };

                EnumerateOpenWindowTiles((tile) =>
                {
                    if (tile.IsWindowOpen())
                    {
                        mws.OpenWindows.Add(new MainWindowSettings.OpenWindow()
                        {
                            Type = tile.GetWindowType()
                        });
                    }

                    return true;
                });

                // For example, with two windows open, Additional holds a list of their two types.
                windowStatesHandler.States.Additional = mws.OpenWindows.Count > 0 ? mws : null;
            }
            else
            {
                windowStatesHandler.States.Additional = null;
            }
        }
    }
}
