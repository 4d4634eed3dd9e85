using System.ComponentModel;
using System.Windows;

namespace de.BrileTia.UI
{
    public static class ObjectDesignModeExtension
    {
        /// <summary>
        /// True while shown in a XAML designer; for objects that are no DependencyObject, e.g. view models.
        /// </summary>
        public static bool IsInDesignMode(this object obj) => (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue;
    }
}
