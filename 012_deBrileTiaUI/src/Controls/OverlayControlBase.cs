using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.UI.Controls
{
    /// <summary>
    /// Content laid over other content, visible only while <see cref="Show"/> is true.
    /// </summary>
    public abstract class OverlayControlBase : ContentControl
    {
        public static readonly DependencyProperty ShowProperty =
            DependencyProperty.Register(nameof(Show), typeof(bool), typeof(OverlayControlBase),
                new PropertyMetadata(false, (d, e) => ((OverlayControlBase)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        protected OverlayControlBase()
        {
            // The callback runs only on a change, so the initial state has to match the default of
            // false.
            this.Visibility = Visibility.Collapsed;
        }

        public bool Show
        {
            get => (bool)this.GetValue(ShowProperty);
            set => this.SetValue(ShowProperty, value);
        }
    }
}
