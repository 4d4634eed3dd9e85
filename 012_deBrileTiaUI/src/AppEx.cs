using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.UI.Resources;

namespace de.BrileTia.UI
{
    /// <summary>
    /// Application base: looks up the application's strings and tracks its windows, so a command
    /// can be sent to an open window of a given type.
    /// </summary>
    public class AppEx : Application
    {
        private readonly HashSet<Window> knownWindows = new HashSet<Window>();

        static AppEx()
        {
            // Every window of the application passes here once, before its DataContext is first set
            // or, without one, before its template is (which a window gets before it loads), so
            // that handlers added for it also see its first DataContext and its Loaded event.
            FrameworkElement.DataContextProperty.OverrideMetadata(typeof(Window), new FrameworkPropertyMetadata { CoerceValueCallback = Window_Coerce });
            Control.TemplateProperty.OverrideMetadata(typeof(Window), new FrameworkPropertyMetadata { CoerceValueCallback = Window_Coerce });
        }

        public static AppEx CurrentAppEx => Current as AppEx;

        /// <summary>
        /// The application's string for the key, formatted with the arguments; the key itself when
        /// there is no such string or no application.
        /// </summary>
        public static string AppFindString(string key, params object[] args)
        {
            return CurrentAppEx != null ? CurrentAppEx.FindString(key, args) : StringResourceLoaderBase.Format(key, args);
        }

        /// <summary>
        /// Looks the key up in the application's resources, then in the string loaders of the
        /// libraries.
        /// </summary>
        public string FindString(string key, params object[] args)
        {
            string value = TryFindResource(key) as string;
            if (value == null && !StringResourceLoaderBase.TryFindStringInAll(key, out value))
            {
                value = key;
            }
            return StringResourceLoaderBase.Format(value, args);
        }

        /// <summary>
        /// Hands the data to the open window of that type, or to a new one; false when no window
        /// took it.
        /// </summary>
        public bool SendCommandToWindow<TTargetWindow, TParam>(TParam data) where TTargetWindow : Window, IWindowCommandReceiver<TParam>
        {
            return Dispatcher.Invoke(() =>
            {
                TTargetWindow window = Windows.OfType<TTargetWindow>().FirstOrDefault() ?? OnSendCommandToWindowOpenNewWindow<TTargetWindow, TParam>();
                if (window == null)
                {
                    return false;
                }
                if (window.WindowState == WindowState.Minimized)
                {
                    window.WindowState = WindowState.Normal;
                }
                window.Activate();
                return ((IWindowCommandReceiver<TParam>)window).Handle(data);
            });
        }

        /// <summary>
        /// Opens a new window when none of that type is open.
        /// </summary>
        protected virtual TTargetWindow OnSendCommandToWindowOpenNewWindow<TTargetWindow, TParam>() where TTargetWindow : Window, IWindowCommandReceiver<TParam>
        {
            var window = System.Activator.CreateInstance<TTargetWindow>();
            window.Show();
            return window;
        }

        /// <summary>
        /// Called once for each window of the application, before its DataContext is first set and
        /// before it loads.
        /// </summary>
        protected virtual void OnWindowAdded(Window window)
        {
        }

        /// <summary>
        /// Leaves the value as it is. Only windows of the application's thread are its windows (as
        /// in <see cref="Application.Windows"/>); one on a thread of its own, like a splash screen,
        /// is not.
        /// </summary>
        private static object Window_Coerce(DependencyObject d, object baseValue)
        {
            if (d is Window window && CurrentAppEx is AppEx app && window.Dispatcher == app.Dispatcher && app.knownWindows.Add(window))
            {
                window.Closed += (s, a) => app.knownWindows.Remove(window);
                app.OnWindowAdded(window);
            }
            return baseValue;
        }
    }
}
