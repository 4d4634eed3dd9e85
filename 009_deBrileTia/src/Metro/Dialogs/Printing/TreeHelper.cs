using System.Windows;

namespace de.BrileTia.Metro.Dialogs.Printing
{
    internal static class TreeHelper
    {
        /// <summary>
        /// First element of type T below parent in the visual tree, or null.
        /// </summary>
        public static T FindChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            return MahApps.Metro.Controls.TreeHelper.FindChild<T>(parent, null);
        }
    }
}
