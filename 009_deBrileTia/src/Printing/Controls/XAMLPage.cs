/*
 * Base control for a printable page, with a style keyed to its own type, a preview-settings
 * property, and page number and total page properties shared with PageProperties.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Markup;

namespace de.BrileTia.Printing.Controls
{
    public class XAMLPage : ContentControl
    {
        public static readonly DependencyProperty DefaultPreviewSettingsProperty;
        public static readonly DependencyProperty PageNumberProperty;
        public static readonly DependencyProperty TotalPagesProperty;

        static XAMLPage()
        {
            // The metadata is empty, so the value stays null until a page sets it.
            DefaultPreviewSettingsProperty = DependencyProperty.Register("DefaultPreviewSettings", typeof(PrintPreviewSettings), typeof(XAMLPage), new PropertyMetadata());

            // Overriding the style key makes WPF look up a theme style keyed by XAMLPage rather
            // than the ContentControl style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(XAMLPage),
                new FrameworkPropertyMetadata(typeof(XAMLPage)));
            PageNumberProperty = PageProperties.PageNumberProperty.AddOwner(typeof(XAMLPage));
            TotalPagesProperty = PageProperties.TotalPagesProperty.AddOwner(typeof(XAMLPage));
        }

        public XAMLPage()
        {
            // Without this, WPF formats bound numbers and dates as en-US; taking Language from the
            // current culture makes them follow the user's locale.
            SetValue(LanguageProperty, XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag));
        }

       public PrintPreviewSettings DefaultPreviewSettings
        {
            get { return (PrintPreviewSettings)GetValue(DefaultPreviewSettingsProperty); }
            set { SetValue(DefaultPreviewSettingsProperty, value); }
        }

        [Category("BrileTia Printing")]         public int PageNumber
        {
            get { return (int)GetValue(PageNumberProperty); }
            set { SetValue(PageNumberProperty, value); }
        }

        [Category("BrileTia Printing")]         public int TotalPages
        {
            get { return (int)GetValue(TotalPagesProperty); }
            set { SetValue(TotalPagesProperty, value); }
        }
    }
}
