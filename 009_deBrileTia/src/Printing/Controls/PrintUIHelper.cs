/*
 * Defines three inheritable attached properties that flag elements for preview use and carry a
 * page media size and orientation down the element tree. Each property is registered with the
 * Inherits option, so a value set on a page or container reaches every descendant without a local
 * value. The Get/Set pairs are the static accessors XAML uses to read and write them. The
 * attributes on each getter place the property in a designer category and list the element types
 * that offer it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Printing;

namespace de.BrileTia.Printing.Controls
{
    public static class PrintUIHelper
    {
        /// <summary>
        /// Used as the designer category here; XAMLPage repeats the same text as a literal, so
        /// renaming it here does not rename it there.
        /// </summary>
        public const string CategoryName = "BrileTia Printing";

        /// <summary>
        /// Gets or sets if this page should be used during print preview mode or not.
        /// </summary>
        public static readonly DependencyProperty IsPreviewProperty = DependencyProperty.RegisterAttached("IsPreview", typeof(bool), typeof(PrintUIHelper),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));
        /// <summary>
        /// These attributes annotate GetIsPreview, which a designer uses to find the attached
        /// property; they only decide where it is offered, not where it may be set.
        /// </summary>
        [Category(CategoryName)]
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        [AttachedPropertyBrowsableForType(typeof(Grid))]
        [AttachedPropertyBrowsableForType(typeof(Border))]
        [AttachedPropertyBrowsableForType(typeof(Label))]
        [AttachedPropertyBrowsableForType(typeof(ListView))]
        [AttachedPropertyBrowsableForType(typeof(ListBox))]
        [AttachedPropertyBrowsableForType(typeof(TextBlock))]
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        [AttachedPropertyBrowsableForType(typeof(CheckBox))]
        [AttachedPropertyBrowsableForType(typeof(ComboBox))]

        public static bool GetIsPreview(DependencyObject obj)
        {
            // With the default of true, this reads true unless the element itself or an ancestor
            // sets false.
            return (bool)obj.GetValue(IsPreviewProperty);
        }

        public static void SetIsPreview(DependencyObject obj, bool value)
        {
            obj.SetValue(IsPreviewProperty, value);
        }

        /// <summary>
        /// Defaults to ISO A4; through inheritance, one value set on the root page applies to every
        /// nested element.
        /// </summary>
        public static readonly DependencyProperty PageMediaSizeProperty = DependencyProperty.RegisterAttached("PageMediaSize", typeof(PageMediaSizeName), typeof(PrintUIHelper),
            new FrameworkPropertyMetadata(PageMediaSizeName.ISOA4, FrameworkPropertyMetadataOptions.Inherits));
        [Category(CategoryName)]
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        [AttachedPropertyBrowsableForType(typeof(Grid))]
        [AttachedPropertyBrowsableForType(typeof(Border))]
        [AttachedPropertyBrowsableForType(typeof(Label))]
        [AttachedPropertyBrowsableForType(typeof(ListView))]
        [AttachedPropertyBrowsableForType(typeof(ListBox))]
        [AttachedPropertyBrowsableForType(typeof(TextBlock))]
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        [AttachedPropertyBrowsableForType(typeof(CheckBox))]
        [AttachedPropertyBrowsableForType(typeof(ComboBox))]

        public static PageMediaSizeName GetPageMediaSize(DependencyObject obj)
        {
            // GetValue returns the inherited or default value when nothing is set locally, and the
            // cast unboxes it to the enum.
            return (PageMediaSizeName)obj.GetValue(PageMediaSizeProperty);
        }

        public static void SetPageMediaSize(DependencyObject obj, PageMediaSizeName value)
        {
            obj.SetValue(PageMediaSizeProperty, value);
        }

        /// <summary>
        /// Defaults to portrait and inherits like the other two properties, so one setting on the
        /// page covers its subtree.
        /// </summary>
        public static readonly DependencyProperty PageOrientationProperty = DependencyProperty.RegisterAttached("PageOrientation", typeof(PageOrientation), typeof(PrintUIHelper),
            new FrameworkPropertyMetadata(PageOrientation.Portrait, FrameworkPropertyMetadataOptions.Inherits));
        [Category(CategoryName)]
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        [AttachedPropertyBrowsableForType(typeof(Grid))]
        [AttachedPropertyBrowsableForType(typeof(Border))]
        [AttachedPropertyBrowsableForType(typeof(Label))]
        [AttachedPropertyBrowsableForType(typeof(ListView))]
        [AttachedPropertyBrowsableForType(typeof(ListBox))]
        [AttachedPropertyBrowsableForType(typeof(TextBlock))]
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        [AttachedPropertyBrowsableForType(typeof(CheckBox))]
        [AttachedPropertyBrowsableForType(typeof(ComboBox))]

        public static PageOrientation GetPageOrientation(DependencyObject obj)
        {
            return (PageOrientation)obj.GetValue(PageOrientationProperty);
        }

        public static void SetPageOrientation(DependencyObject obj, PageOrientation value)
        {
            obj.SetValue(PageOrientationProperty, value);
        }
    }
}
