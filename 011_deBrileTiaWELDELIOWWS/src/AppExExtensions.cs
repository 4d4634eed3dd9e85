/*
 * Sends a command with an optional long id to a window type; a null id sends nothing and returns
 * false.
 */
using System.Windows;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS
{
    static class AppExExtensions
    {
        public static bool SendCommandToWindow<TTargetWindow>(this AppEx app, long? id) where TTargetWindow : Window, IWindowCommandReceiver<long>
        {
            if (id.HasValue)
                return app.SendCommandToWindow<TTargetWindow, long>(id.Value);

            return false;
        }
    }
}
