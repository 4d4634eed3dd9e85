using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.WELDELIO.WWS.Permissions;
using MahApps.Metro.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Something on the main window that opens a window of one type.
    /// </summary>
    internal interface IWindowOpener
    {
        Type GetWindowType();
        /// <summary>
        /// Opens a new window (or activates the open one); null when the user may not open it.
        /// </summary>
        object OpenWindow();
        bool IsWindowOpen();
    }

    /// <summary>
    /// Access to a window opened by a window opener, through the window's dispatcher.
    /// </summary>
    internal class WindowAccessWrapper<T> where T : Window
    {
        public WindowAccessWrapper(T window)
        {
            Window = window;
        }

        public T Window { get; }
        public Dispatcher Dispatcher => Window.Dispatcher;

        public void Invoke(Action<T> action) => Dispatcher.Invoke(() => action(Window));
    }

    /// <summary>
    /// Shared logic of the tiles and menu items: a window type, or a list dialog type whose window
    /// is shown, opened with its parameterless constructor if the current user holds one of its
    /// permissions.
    /// </summary>
    internal static class WindowOpener
    {
        // A dialog (ListBearbeitenDialog) shows a window of another type: its open window is kept
        // here by dialog type.
        private static readonly Dictionary<Type, Window> dialogWindows = new Dictionary<Type, Window>();

        public static bool IsWindowOpen(Type windowType) => windowType != null && FindOpenWindow(windowType) != null;

        private static Window FindOpenWindow(Type windowType) => Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.GetType() == windowType)
            ?? (dialogWindows.TryGetValue(windowType, out var window) ? window : null);

        public static object OpenWindow(Type windowType)
        {
            if (windowType == null)
                return null;
            if (!PermissionManager.Current.UserMayOpen(windowType))
            {
                MetroMessageBox.Show(AppEx.AppFindString("noPermissionToOpenWindow"), AppEx.AppFindString("error"));
                return null;
            }
            // An open window of the type is brought to front instead of opening a second one.
            var window = FindOpenWindow(windowType);
            if (window == null)
            {
                var created = Activator.CreateInstance(windowType, true);
                if (created is ListBearbeitenDialog dialog)
                {
                    dialog.Show();
                    window = dialogWindows[windowType] = dialog.Window;
                    window.Closed += (s, e) => dialogWindows.Remove(windowType);
                }
                else
                {
                    window = (Window)created;
                    window.Show();
                }
            }
            else
            {
                if (window.WindowState == WindowState.Minimized)
                    window.WindowState = WindowState.Normal;
                window.Activate();
            }
            return new WindowAccessWrapper<Window>(window);
        }

        public static void UpdateIsEnabled(Type windowType, UIElement opener)
        {
            opener.IsEnabled = windowType == null || PermissionManager.Current?.UserMayOpen(windowType) != false;
        }
    }

    /// <summary>
    /// A tile of the main window that opens the window of <see cref="WindowType"/>.
    /// </summary>
    internal class OpenWindowTile : Tile, IWindowOpener
    {
        public OpenWindowTile()
        {
            Click += (s, e) => OpenWindow();
            Loaded += (s, e) => WindowOpener.UpdateIsEnabled(WindowType, this);
            if (PermissionManager.Current != null)
                PermissionManager.Current.PropertyChanged += (s, e) => Dispatcher.Invoke(() => WindowOpener.UpdateIsEnabled(WindowType, this));
        }

        public Type WindowType { get; set; }

        public Type GetWindowType() => WindowType;
        public bool IsWindowOpen() => WindowOpener.IsWindowOpen(WindowType);
        public object OpenWindow() => WindowOpener.OpenWindow(WindowType);
    }

    /// <summary>
    /// A menu item in a tile's context menu that opens the window of <see cref="WindowType"/>.
    /// </summary>
    internal class OpenWindowMenuItem : MenuItem, IWindowOpener
    {
        public OpenWindowMenuItem()
        {
            Click += (s, e) => OpenWindow();
            Loaded += (s, e) => WindowOpener.UpdateIsEnabled(WindowType, this);
        }

        public Type WindowType { get; set; }

        public Type GetWindowType() => WindowType;
        public bool IsWindowOpen() => WindowOpener.IsWindowOpen(WindowType);
        public object OpenWindow() => WindowOpener.OpenWindow(WindowType);
    }
}
