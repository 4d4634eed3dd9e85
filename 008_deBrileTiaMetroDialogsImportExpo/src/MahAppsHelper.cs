using System.Linq;
using System.Windows;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    internal static class MahAppsHelper
    {
        /// <summary>
        /// Gives the dictionary the MahApps styles that the application has merged, so its templates
        /// look the same in a window that the application's resources do not reach.
        /// </summary>
        public static void ApplyMahAppsIfRequiered(ResourceDictionary dictionary)
        {
            if (Application.Current == null)
                return;
            foreach (ResourceDictionary mahApps in Application.Current.Resources.MergedDictionaries.Where(d => d.Source?.OriginalString.Contains("MahApps.Metro") == true).ToList())
                dictionary.MergedDictionaries.Add(mahApps);
        }
    }
}
