// Stand-in for MahApps.Metro, so the program's code compiles and runs; it is not the real library.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MahApps.Metro.Controls
{
    /// <summary>A panel that is shown while IsOpen is true, with a plain button that closes it.</summary>
    public class Flyout : ContentControl
    {
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(Flyout),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((Flyout)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        // Made after the property above, which its button sets.
        private static readonly ControlTemplate PlainTemplate = CreatePlainTemplate();

        public Flyout()
        {
            Visibility = Visibility.Collapsed;
            Template = PlainTemplate;
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        private static ControlTemplate CreatePlainTemplate()
        {
            var close = new FrameworkElementFactory(typeof(Button));
            close.SetValue(DockPanel.DockProperty, Dock.Top);
            close.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            close.SetValue(ContentProperty, "X");
            close.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => ((Flyout)((FrameworkElement)s).TemplatedParent).IsOpen = false));
            var dock = new FrameworkElementFactory(typeof(DockPanel));
            dock.AppendChild(close);
            dock.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.AppendChild(dock);

            var template = new ControlTemplate(typeof(Flyout)) { VisualTree = border };
            template.Seal();
            return template;
        }
    }

    /// <summary>Holds a window's flyouts.</summary>
    public class FlyoutsControl : ItemsControl
    {
    }
}
