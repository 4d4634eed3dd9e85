// Stand-in for MahApps.Metro, so the program's code compiles and runs; it is not the real library.
// A MetroWindow here is a plain WPF Window with the properties the program sets; it brings no
// style or template, so title-bar commands and flyouts are held but not drawn.
using System.Windows;
using System.Windows.Controls;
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

        // The overlay shown behind dialogs; the program reads this field by reflection.
        internal Grid overlayBox = new Grid();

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
    }

    /// <summary>Buttons for a window's title bar.</summary>
    public class WindowCommands : ItemsControl
    {
    }
}
