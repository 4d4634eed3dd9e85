/*
 * Pairs a target field with the field source that fills it. Separately, declares a Brush-typed
 * attached property for highlighting elements in XAML.
 */
using de.BrileTia.Metro.Dialogs.ImportExport.Sources;
using System.Runtime.CompilerServices;
using System.Windows;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    /// <summary>
    /// A default-constructed instance has both Target and Source null.
    /// </summary>
    public struct TargetAssignment
    {
        public TargetAssignment(TargetField target, FieldSourceBase source)
        {
            Target = target;
            Source = source;
        }
        public FieldSourceBase Source { get; }
        public TargetField Target { get; }
    }
    static class UIHelper
    {
        /// <summary>
        /// No default value is registered, so unset elements read null.
        /// </summary>
        public static readonly DependencyProperty HighliteBrushProperty = DependencyProperty.RegisterAttached("HighliteBrush", typeof(System.Windows.Media.Brush), typeof(UIHelper));


        public static System.Windows.Media.Brush GetHighliteBrush(DependencyObject obj)
        {
            return (System.Windows.Media.Brush)obj.GetValue(HighliteBrushProperty);
        }

        public static void SetHighliteBrush(DependencyObject obj, System.Windows.Media.Brush value)
        {
            obj.SetValue(HighliteBrushProperty, value);
        }
    }

}
