using System.ComponentModel;
using System.Windows;

namespace de.BrileTia.UI
{
    public static class DependencyObjectExtension
    {
        public static T GetValue<T>(this DependencyObject obj, DependencyProperty property) => (T)obj.GetValue(property);

        /// <summary>
        /// True while the element is shown in a XAML designer.
        /// </summary>
        public static bool IsInDesignMode(this DependencyObject obj) => DesignerProperties.GetIsInDesignMode(obj);
    }
}
