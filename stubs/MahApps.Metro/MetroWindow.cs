// Stand-in for MahApps.Metro, so the program's code compiles and runs; it is not the real library.
// A MetroWindow here is a plain WPF Window with the properties the program sets; it brings no
// style, only a plain template that shows the right window commands in a bar above the content and
// the overlay box and the flyouts over it.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty GlowBrushProperty =
            DependencyProperty.Register("GlowBrush", typeof(Brush), typeof(MetroWindow));

        public static readonly DependencyProperty OverlayFadeInProperty =
            DependencyProperty.Register("OverlayFadeIn", typeof(Storyboard), typeof(MetroWindow));

        public static readonly DependencyProperty OverlayFadeOutProperty =
            DependencyProperty.Register("OverlayFadeOut", typeof(Storyboard), typeof(MetroWindow));

        public static readonly DependencyProperty RightWindowCommandsProperty =
            DependencyProperty.Register(nameof(RightWindowCommands), typeof(WindowCommands), typeof(MetroWindow));

        public static readonly DependencyProperty FlyoutsProperty =
            DependencyProperty.Register(nameof(Flyouts), typeof(FlyoutsControl), typeof(MetroWindow));

        // Made after the properties above, which it binds to.
        private static readonly ControlTemplate PlainTemplate = CreatePlainTemplate();

        // The overlay shown behind dialogs; the program reads this field by reflection.
        internal Grid overlayBox;

        public MetroWindow()
        {
            Template = PlainTemplate;
        }

        public WindowCommands RightWindowCommands
        {
            get => (WindowCommands)GetValue(RightWindowCommandsProperty);
            set => SetValue(RightWindowCommandsProperty, value);
        }

        public FlyoutsControl Flyouts
        {
            get => (FlyoutsControl)GetValue(FlyoutsProperty);
            set => SetValue(FlyoutsProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            overlayBox = (Grid)GetTemplateChild("PART_OverlayBox");
        }

        private static ControlTemplate CreatePlainTemplate()
        {
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(ContentProperty));
            content.SetValue(ContentPresenter.ContentTemplateProperty, new TemplateBindingExtension(ContentTemplateProperty));
            var overlay = new FrameworkElementFactory(typeof(Grid), "PART_OverlayBox");
            overlay.SetValue(VisibilityProperty, Visibility.Collapsed);
            var flyouts = new FrameworkElementFactory(typeof(ContentPresenter));
            flyouts.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(FlyoutsProperty));
            var area = new FrameworkElementFactory(typeof(Grid));
            area.AppendChild(content);
            area.AppendChild(overlay);
            area.AppendChild(flyouts);

            var commands = new FrameworkElementFactory(typeof(ContentPresenter));
            commands.SetValue(DockPanel.DockProperty, Dock.Top);
            commands.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            commands.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(RightWindowCommandsProperty));
            var dock = new FrameworkElementFactory(typeof(DockPanel));
            dock.AppendChild(commands);
            dock.AppendChild(area);

            // The adorner layer, as in WPF's own window template, e.g. for validation errors.
            var adorner = new FrameworkElementFactory(typeof(AdornerDecorator));
            adorner.AppendChild(dock);
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            border.AppendChild(adorner);

            var template = new ControlTemplate(typeof(MetroWindow)) { VisualTree = border };
            template.Seal();
            return template;
        }
    }

    /// <summary>Buttons for a window's title bar, side by side.</summary>
    public class WindowCommands : ItemsControl
    {
        public WindowCommands()
        {
            var row = new FrameworkElementFactory(typeof(StackPanel));
            row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(row);
        }
    }
}
