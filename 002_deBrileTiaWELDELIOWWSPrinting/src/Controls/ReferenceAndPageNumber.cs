using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.Printing.Controls
{
    /// <summary>
    /// Control für die Vergabe von einer Ref.Nr. im Druck mit Berücksichtigung einer
    /// Seitenzahl falls eine Seitenzahl notwendig ist
    /// </summary>
    public class ReferenceAndPageNumber : HeaderedContentControl
    {
        #region CCtor

        /// <summary>
        /// PageNumberVisibility defaults to Visible, so the page number is shown unless something
        /// turns it off.
        /// </summary>
        static ReferenceAndPageNumber()
        {
            PageNumberVisibilityProperty = DependencyProperty.Register("PageNumberVisibility",
                                                                       typeof(Visibility),
                                                                       typeof(ReferenceAndPageNumber),
                                                                       new PropertyMetadata(Visibility.Visible));

            // The theme style keyed by this type arranges the header reference number and the page
            // number.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ReferenceAndPageNumber), new FrameworkPropertyMetadata(typeof(ReferenceAndPageNumber)));
        }
        #endregion

        #region Custom Properties

        /// <summary>
        /// Wenn das Dokument aus mehreren Seiten besteht so wird die Seitenzahl
        /// vermutlich angezeigt. Wenn das Dokument nur auf einer Seite gedruckt wird, dann
        /// kann durch setzen dieses Properties, die Seitenzahl ausgeblendet werden.
        /// </summary>
        [Category("BrileTia WELDELIO")]
        public Visibility PageNumberVisibility
        {
            get => (Visibility)GetValue(PageNumberVisibilityProperty);
            set => SetValue(PageNumberVisibilityProperty, value);
        }
        public static readonly DependencyProperty PageNumberVisibilityProperty;

        #endregion
    }
}
