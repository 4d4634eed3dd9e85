using System.Linq;
using System.Windows;

namespace de.BrileTia.UI
{
    public static class ApplicationExtension
    {
        /// <summary>
        /// True when the application's resources merge a dictionary of MahApps.Metro, as its
        /// windows need.
        /// </summary>
        public static bool ContainsMahAppsResources(this Application application)
        {
            return application.Resources.MergedDictionaries.Any(d => d.Source != null && d.Source.OriginalString.IndexOf("MahApps.Metro", System.StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}
