/*
 * A Separator with an added string Header dependency property; the default style registered for
 * this type decides how the header is drawn.
 */
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.Resources.Controls
{
    public class HeaderedSeparator : Separator
    {
        static HeaderedSeparator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HeaderedSeparator), new FrameworkPropertyMetadata(typeof(HeaderedSeparator)));
        }

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
        /// <summary>
        /// Null by default, with no change callback.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(string), typeof(HeaderedSeparator));
    }
}
