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

        /// <summary>
        /// True when neither the element nor any element below it in the logical tree has a
        /// validation error.
        /// </summary>
        public static bool IsValid(this DependencyObject obj)
        {
            if (System.Windows.Controls.Validation.GetHasError(obj))
                return false;
            foreach (object child in LogicalTreeHelper.GetChildren(obj))
            {
                if (child is DependencyObject d && !d.IsValid())
                    return false;
            }
            return true;
        }
    }
}
