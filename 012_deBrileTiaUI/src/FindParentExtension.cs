using System.Windows;
using System.Windows.Media;

namespace de.BrileTia.UI
{
    public static class FindParentExtension
    {
        /// <summary>
        /// The nearest element of type T above the element, through the visual tree and, where that
        /// ends, the logical tree; null when there is none.
        /// </summary>
        public static T FindParent<T>(this DependencyObject obj) where T : DependencyObject
        {
            for (var parent = GetParent(obj); parent != null; parent = GetParent(parent))
            {
                if (parent is T found)
                    return found;
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject obj) =>
            (obj is Visual ? VisualTreeHelper.GetParent(obj) : null) ?? LogicalTreeHelper.GetParent(obj);
    }
}
