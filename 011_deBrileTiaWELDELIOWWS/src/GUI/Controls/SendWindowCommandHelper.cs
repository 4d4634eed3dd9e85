/*
 * Defines an attached long? property that makes a single right-button release on the element send
 * a GoToMappableObjectIDBox command with that ID to the ArtikelErstellenBearbeiten window. The
 * change callback first detaches the PreviewMouseRightButtonUp handler and reattaches it only for
 * a non-null value. The handler reads the property at click time, so it always uses the latest ID.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    internal static class SendWindowCommandHelper
    {
        [AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.TextBox))]
        [Category("WELDELIO")]
        public static long? GetOpenArtikelDialogIDOnRightClick(DependencyObject obj)
        {
            return (long?)obj.GetValue(OpenArtikelDialogIDOnRightClickProperty);
        }
        public static void SetOpenArtikelDialogIDOnRightClick(DependencyObject obj, long? value)
        {
            obj.SetValue(OpenArtikelDialogIDOnRightClickProperty, value);
        }
        public static readonly DependencyProperty OpenArtikelDialogIDOnRightClickProperty = DependencyProperty.RegisterAttached("OpenArtikelDialogIDOnRightClick", typeof(long?), typeof(SendWindowCommandHelper), new PropertyMetadata(null, OpenArtikelDialogIDOnRightClickProperty_Changed));

        private static void OpenArtikelDialogIDOnRightClickElement_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only single clicks act; a release that reports ClickCount 2 is ignored and left
            // unhandled.
            if (e.ClickCount != 1)
            {
                return;
            }

            if(!(sender is UIElement element))
            {
                return;
            }

            // The event is marked handled even when no ID is set, which stops later handlers from
            // seeing this release.
            e.Handled = true;
            var artikelID = GetOpenArtikelDialogIDOnRightClick(element);
            if (artikelID.HasValue)
            {
                de.BrileTia.UI.AppEx.CurrentAppEx.SendCommandToWindow<ArtikelErstellenBearbeiten, GoToMappableObjectIDBox<ArtikelBase>>((GoToMappableObjectIDBox<ArtikelBase>)artikelID.Value);
            }
        }

        private static void OpenArtikelDialogIDOnRightClickProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element))
            {
                return;
            }
            // Removing the handler first keeps repeated value changes from attaching it twice.
            // Removing a handler that was never added has no effect.
            element.PreviewMouseRightButtonUp -= new MouseButtonEventHandler(OpenArtikelDialogIDOnRightClickElement_PreviewMouseRightButtonUp);
            // A null value fails this type test, so clearing the property leaves the handler
            // detached.
            if (e.NewValue is long)
            {
                element.PreviewMouseRightButtonUp += new MouseButtonEventHandler(OpenArtikelDialogIDOnRightClickElement_PreviewMouseRightButtonUp);
            }
        }
    }
}
