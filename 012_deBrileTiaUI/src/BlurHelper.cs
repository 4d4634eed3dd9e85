using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace de.BrileTia.UI
{
    /// <summary>
    /// Attached properties that blur an element, e.g. a window's content while an overlay is shown.
    /// </summary>
    public static class BlurHelper
    {
        private const double BlurRadius = 10;

        public static readonly DependencyProperty IsBluredProperty =
            DependencyProperty.RegisterAttached("IsBlured", typeof(bool), typeof(BlurHelper), new PropertyMetadata(false, OnIsBluredChanged));

        /// <summary>
        /// Length of the blur's fade in milliseconds; 0 switches it at once. Passed on to the
        /// elements below.
        /// </summary>
        public static readonly DependencyProperty AnimationLengthProperty =
            DependencyProperty.RegisterAttached("AnimationLength", typeof(double), typeof(BlurHelper), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.Inherits));

        public static bool GetIsBlured(DependencyObject obj) => (bool)obj.GetValue(IsBluredProperty);

        public static void SetIsBlured(DependencyObject obj, bool value) => obj.SetValue(IsBluredProperty, value);

        public static double GetAnimationLength(DependencyObject obj) => (double)obj.GetValue(AnimationLengthProperty);

        public static void SetAnimationLength(DependencyObject obj, double value) => obj.SetValue(AnimationLengthProperty, value);

        private static void OnIsBluredChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Anything that is not a UIElement has no Effect and is ignored.
            if (!(d is UIElement element))
                return;
            // An existing blur is reused; any other effect is replaced by a blur at radius 0, so
            // the first fade starts unblurred.
            var effect = element.Effect as BlurEffect;
            if (effect == null)
                element.Effect = effect = new BlurEffect { Radius = 0 };
            var to = (bool)e.NewValue ? BlurRadius : 0;
            // Inherited, so one value set on an ancestor applies to all elements below it.
            var length = GetAnimationLength(d);
            if (length > 0)
                effect.BeginAnimation(BlurEffect.RadiusProperty, new DoubleAnimation(to, TimeSpan.FromMilliseconds(length)));
            else
            {
                // A running or held animation overrides a local value, so it is removed before the
                // radius is set.
                effect.BeginAnimation(BlurEffect.RadiusProperty, null);
                effect.Radius = to;
            }
        }
    }
}
