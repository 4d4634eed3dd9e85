using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using de.BrileTia.Printing.Controls;

namespace de.BrileTia.Printing
{
    /// <summary>
    /// One page built from a XAML print form and bound to one data context. The form is kept as
    /// bytes, because each thread that asks for a page needs its own elements.
    /// </summary>
    public class SinglePageDocumentPaginator<TDataContext, TPageControl> : LSVisualPaginator
        where TDataContext : INotifyPropertyChanged
        where TPageControl : XAMLPage
    {
        public SinglePageDocumentPaginator(Stream form, TDataContext dataContext, DocumentProperties properties)
            : this(ReadForm(form), dataContext, properties)
        {
        }

        protected SinglePageDocumentPaginator(byte[] form, TDataContext dataContext, DocumentProperties properties)
            : base(properties)
        {
            this.Form = form;
            this.DataContext = dataContext;
        }

        public TDataContext DataContext { get; }

        protected byte[] Form { get; }

        public override LSDocumentPaginator Clone()
        {
            return new SinglePageDocumentPaginator<TDataContext, TPageControl>(this.Form, this.DataContext, this.Properties.Clone());
        }

        /// <summary>
        /// The print settings the form names as its defaults, or null.
        /// </summary>
        public override PrintPreviewSettings GetDefaultPrintSettings()
        {
            return this.CreatePage(null).DefaultPreviewSettings;
        }

        public override Visual GetPageElement(int pageNumber, PageData data)
        {
            return this.CreatePage(data);
        }

        /// <summary>
        /// Loads a new page of the form on the calling thread, sized to the page, with the data of
        /// the page set.
        /// </summary>
        protected TPageControl CreatePage(PageData data)
        {
            TPageControl page;
            using (var stream = new MemoryStream(this.Form))
            {
                page = XamlReader.Load(stream) as TPageControl ?? throw new InvalidOperationException("The print form is not a " + typeof(TPageControl).Name + "!");
            }

            if (!this.PageSize.IsEmpty)
            {
                page.Width = this.PageSize.Width;
                page.Height = this.PageSize.Height;
            }

            if (data != null)
            {
                page.DataContext = data.DataContext;
                if (page is XAMLListPage listPage && data is ListPageData listData)
                {
                    listPage.ListItems = listData.Items;
                }
            }
            return page;
        }

        protected override IReadOnlyList<PageData> GeneratePages()
        {
            return new[] { new PageData { DataContext = this.DataContext } };
        }

        /// <summary>
        /// Lays the page out at the page size, so it shows its current values when drawn.
        /// </summary>
        protected void LayoutPage(UIElement page)
        {
            page.Measure(this.PageSize);
            page.Arrange(new Rect(this.PageSize));
            page.UpdateLayout();
        }

        protected override void SetPageBindings(Visual page, int pageNumber, PageData data)
        {
            base.SetPageBindings(page, pageNumber, data);
            if (page is UIElement element)
            {
                this.LayoutPage(element);
            }
        }

        private static byte[] ReadForm(Stream form)
        {
            if (form == null)
            {
                throw new ArgumentNullException(nameof(form));
            }

            // The form stream was read before (to check it), so it is read again from its start.
            if (form.CanSeek)
            {
                form.Position = 0;
            }

            using (var mem = new MemoryStream())
            {
                form.CopyTo(mem);
                return mem.ToArray();
            }
        }
    }

    /// <summary>
    /// Spreads a list over as many pages of one XAML list form as it needs: each page takes the
    /// items that fit into its PrintItemsControl.
    /// </summary>
    public class ListPageDocumentPaginator<TDataContext, TListItem, TPageControl> : SinglePageDocumentPaginator<TDataContext, TPageControl>
        where TDataContext : INotifyPropertyChanged
        where TListItem : INotifyPropertyChanged
        where TPageControl : XAMLListPage
    {
        public ListPageDocumentPaginator(Stream form, TDataContext dataContext, IEnumerable<TListItem> items, DocumentProperties properties)
            : base(form, dataContext, properties)
        {
            this.Items = items;
        }

        protected ListPageDocumentPaginator(byte[] form, TDataContext dataContext, IEnumerable<TListItem> items, DocumentProperties properties)
            : base(form, dataContext, properties)
        {
            this.Items = items;
        }

        public IEnumerable<TListItem> Items { get; }

        public override LSDocumentPaginator Clone()
        {
            return new ListPageDocumentPaginator<TDataContext, TListItem, TPageControl>(this.Form, this.DataContext, this.Items, this.Properties.Clone());
        }

        /// <summary>
        /// Runs on the layout thread: fills one laid-out page after the other until every item has
        /// a place. An empty list still gives one page.
        /// </summary>
        protected override IReadOnlyList<PageData> GeneratePages()
        {
            var pages = new List<PageData>();
            var source = new List<TListItem>(this.Items ?? new TListItem[0]);
            bool more;
            do
            {
                var data = new ListPageData { DataContext = this.DataContext };
                var page = this.CreatePage(data);
                page.SetValue(PageProperties.IsPreviewProperty, this.Properties.IsPreview);
                this.LayoutPage(page);
                more = page.FillPrintDataItemList(data, source);

                // The measuring page is dropped; it lets go of the data so later changes do not
                // reach this thread.
                page.ClearValue(XAMLListPage.ListItemsProperty);
                page.DataContext = null;
                pages.Add(data);
            }
            while (more);

            return pages;
        }
    }
}
