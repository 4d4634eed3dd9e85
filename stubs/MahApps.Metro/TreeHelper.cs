// Stand-in for MahApps.Metro, so the program's code compiles and runs; it is not the real library.
using System.Windows;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    public static class TreeHelper
    {
        /// <summary>
        /// First element of type T below parent in the visual tree, depth first; with a childName,
        /// the first of that type with that name. Null when none is found.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            if (parent == null)
                return null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found && (string.IsNullOrEmpty(childName) || (child is FrameworkElement fe && fe.Name == childName)))
                    return found;

                var below = FindChild<T>(child, childName);
                if (below != null)
                    return below;
            }

            return null;
        }
    }
}
