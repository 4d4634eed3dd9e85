using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.Resources.Controls
{
    public class PerXUnitsPresenter : System.Windows.Controls.Control
    {
        public static readonly DependencyProperty PartsPerPackageProperty;
        public static readonly DependencyProperty ShowPartsPerPackageProperty;
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty UnitTextProperty;
        /// <summary>
        /// These wrappers only forward to GetValue and SetValue; bindings and XAML bypass them, so
        /// logic added to a setter would be skipped.
        /// </summary>
        public int PartsPerPackage
        {
            get => (int)GetValue(PartsPerPackageProperty);
            set => SetValue(PartsPerPackageProperty, value);
        }
        public bool ShowPartsPerPackage
        {
            get => (bool)GetValue(ShowPartsPerPackageProperty);
            set => SetValue(ShowPartsPerPackageProperty, value);
        }
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
        public string UnitText
        {
            get => (string)GetValue(UnitTextProperty);
            set => SetValue(UnitTextProperty, value);
        }

        static PerXUnitsPresenter()
        {
            // With no metadata given, PartsPerPackage defaults to 0 and Text and UnitText to null.
            PartsPerPackageProperty = DependencyProperty.Register(nameof(PartsPerPackage), typeof(int), typeof(PerXUnitsPresenter));
            ShowPartsPerPackageProperty = DependencyProperty.Register(nameof(ShowPartsPerPackage), typeof(bool), typeof(PerXUnitsPresenter), new PropertyMetadata(true));
            TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(PerXUnitsPresenter));
            UnitTextProperty = DependencyProperty.Register(nameof(UnitText), typeof(string), typeof(PerXUnitsPresenter));

            // Points the control at the style keyed by its own type. Without it, the base Control
            // style applies, which has no template, and nothing is drawn.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PerXUnitsPresenter), new FrameworkPropertyMetadata(typeof(PerXUnitsPresenter)));
        }
    }
}
