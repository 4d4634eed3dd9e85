/*
 * Builds pages from a list of PageData produced on the layout thread. InternalComputePageCount
 * stores the result of the abstract GeneratePages, PageCount is the length of that list once it is
 * valid, and GetPage turns one entry into a Visual through the abstract GetPageElement. Before
 * wrapping the visual at PageSize, GetPage attaches the document and page-numbering properties,
 * unless the element is already flagged as having them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;

namespace de.BrileTia.Printing
{
    public abstract class LSVisualPaginator : LSGeneratingPaginator
    {
        public LSVisualPaginator(DocumentProperties properties)
                : base(properties)
        {

        }
        public override bool IsPageCountValid
        {
            get
            {
                // Also false until the first generation has stored PageData.
                return base.IsPageCountValid && this.PageData != null;
            }
        }
        public override int PageCount
        {
            get
            {
                if (!IsPageCountValid)
                    return 0;
                return PageData.Count;
            }
        }
        public IReadOnlyList<PageData> PageData
        {
            get;
            private set;
        }

        public abstract Visual GetPageElement(int pageNumber, PageData data);

        public sealed override DocumentPage GetPage(int pageNumber)
        {
            // A request for int.MaxValue, or a stale count, triggers a blocking generation on the
            // layout thread before PageData is indexed.
            if (pageNumber == int.MaxValue || !IsPageCountValid)
                ComputePageCount();
            var pageData = PageData[pageNumber];
            var element = GetPageElement(pageNumber, pageData);
            if (element == null)
                return null;
            // Elements flagged with AddedPageBindings keep their existing values.
            if (!(bool)element.GetValue(Controls.PageProperties.AddedPageBindingsProperty))
                SetPageBindings(element, pageNumber, pageData);

            return new DocumentPage(element, this.PageSize, Rect.Empty, Rect.Empty);
        }
        protected abstract IReadOnlyList<PageData> GeneratePages();

        protected sealed override void InternalComputePageCount()
        {
            PageData = GeneratePages();
        }
        protected virtual void SetPageBindings(Visual page, int pageNumber, PageData data)
        {
            page.SetValue(Controls.PageProperties.DocumentDateProperty, Properties.Date);
            page.SetValue(Controls.PageProperties.DocumentNameProperty, Properties.Name);
            page.SetValue(Controls.PageProperties.IsPreviewProperty, Properties.IsPreview);

            page.SetValue(Controls.PageProperties.PageDataProperty, data);
            // Inside a parent that shares its properties, totals and numbers cover the whole
            // document: with an offset of 4, page index 2 of this paginator is shown as page 7.
            page.SetValue(Controls.PageProperties.TotalPagesProperty, UsesParentProperties ? Parent.PageCount : PageCount);
            page.SetValue(Controls.PageProperties.PageNumberProperty, (UsesParentProperties ? Parent.GetChildPageNumberOffset(this) : 0) + pageNumber + 1);
        }
    }
}
