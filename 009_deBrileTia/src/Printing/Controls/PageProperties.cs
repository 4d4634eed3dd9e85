using System;
using System.Collections;
using System.Windows;

namespace de.BrileTia.Printing.Controls
{
    /// <summary>
    /// Attached properties that the paginators set on each page; they inherit down the tree, so
    /// every element of a page template can read them. Page controls share them through AddOwner.
    /// </summary>
    public static class PageProperties
    {
        /// <summary>
        /// True once a paginator has joined the page to its properties itself; the base paginator
        /// then sets no values.
        /// </summary>
        public static readonly DependencyProperty AddedPageBindingsProperty = Register("AddedPageBindings", typeof(bool), false);
        public static readonly DependencyProperty DocumentDateProperty = Register("DocumentDate", typeof(DateTime), default(DateTime));
        public static readonly DependencyProperty DocumentNameProperty = Register("DocumentName", typeof(string), null);
        /// <summary>
        /// Null outside a printed page, neither preview nor print.
        /// </summary>
        public static readonly DependencyProperty IsPreviewProperty = Register("IsPreview", typeof(bool?), null);
        public static readonly DependencyProperty ListItemsProperty = Register("ListItems", typeof(IEnumerable), null);
        public static readonly DependencyProperty PageDataProperty = Register("PageData", typeof(PageData), null);
        /// <summary>
        /// One-based number of the page within the whole document.
        /// </summary>
        public static readonly DependencyProperty PageNumberProperty = Register("PageNumber", typeof(int), 0);
        public static readonly DependencyProperty TotalPagesProperty = Register("TotalPages", typeof(int), 0);

        public static bool GetAddedPageBindings(DependencyObject obj) => (bool)obj.GetValue(AddedPageBindingsProperty);
        public static void SetAddedPageBindings(DependencyObject obj, bool value) => obj.SetValue(AddedPageBindingsProperty, value);
        public static DateTime GetDocumentDate(DependencyObject obj) => (DateTime)obj.GetValue(DocumentDateProperty);
        public static void SetDocumentDate(DependencyObject obj, DateTime value) => obj.SetValue(DocumentDateProperty, value);
        public static string GetDocumentName(DependencyObject obj) => (string)obj.GetValue(DocumentNameProperty);
        public static void SetDocumentName(DependencyObject obj, string value) => obj.SetValue(DocumentNameProperty, value);
        public static bool? GetIsPreview(DependencyObject obj) => (bool?)obj.GetValue(IsPreviewProperty);
        public static void SetIsPreview(DependencyObject obj, bool? value) => obj.SetValue(IsPreviewProperty, value);
        public static IEnumerable GetListItems(DependencyObject obj) => (IEnumerable)obj.GetValue(ListItemsProperty);
        public static void SetListItems(DependencyObject obj, IEnumerable value) => obj.SetValue(ListItemsProperty, value);
        public static PageData GetPageData(DependencyObject obj) => (PageData)obj.GetValue(PageDataProperty);
        public static void SetPageData(DependencyObject obj, PageData value) => obj.SetValue(PageDataProperty, value);
        public static int GetPageNumber(DependencyObject obj) => (int)obj.GetValue(PageNumberProperty);
        public static void SetPageNumber(DependencyObject obj, int value) => obj.SetValue(PageNumberProperty, value);
        public static int GetTotalPages(DependencyObject obj) => (int)obj.GetValue(TotalPagesProperty);
        public static void SetTotalPages(DependencyObject obj, int value) => obj.SetValue(TotalPagesProperty, value);

        private static DependencyProperty Register(string name, Type type, object defaultValue)
        {
            return DependencyProperty.RegisterAttached(name, type, typeof(PageProperties), new FrameworkPropertyMetadata(defaultValue, FrameworkPropertyMetadataOptions.Inherits));
        }
    }
}
