/*
 * Joins several DocumentPaginator instances into one document whose pages are those of each child
 * in list order. Page count, page lookup, computation, cancelling and disposal are forwarded to
 * the children in the base Paginators collection. Page size and the IsPreview flag are pushed down
 * to children that keep their own properties. Children that use the parent's properties share this
 * paginator's DocumentProperties, and Clone keeps that sharing by giving such clones the cloned
 * parent properties.
 */
using de.BrileTia.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace de.BrileTia.Printing
{
    public class MergedLSDocumentPaginator : DocumentPaginatorRelay
    {
        public MergedLSDocumentPaginator(DocumentProperties properties, IEnumerable<DocumentPaginator> items)
                : base(properties, items)
        {

        }
        public MergedLSDocumentPaginator(DocumentProperties properties, params DocumentPaginator[] items)
                : this(properties, items.AsEnumerable())
        {

        }

        public override int PageCount
        {
            get
            {
                // Summed on each read, so the total reflects children that have recomputed since
                // the last read.
                int num = 0;
                foreach (DocumentPaginator paginator in Paginators)
                    num += paginator.PageCount;
                return num;
            }
        }
        public override Size PageSize
        {
            get { return Properties.Size; }
            set
            {
                Properties.Size = value;
                foreach (var paginator in Paginators)
                {
                    var lsdp = paginator as LSDocumentPaginator;
                    // Children that use the parent's properties already see the new size through
                    // the shared Properties; all others get it set directly.
                    if (lsdp == null || !lsdp.UsesParentProperties)
                        paginator.PageSize = value;
                }
            }
        }
        public void Add(DocumentPaginator paginator)
        {
            Paginators.Add(paginator);
        }

        public override void CancelAsync(object userState)
        {
            foreach (DocumentPaginator i in this.Paginators)
                i.CancelAsync(userState);
        }

        public override LSDocumentPaginator Clone()
        {
            var parentProperties = Properties.Clone();
            List<DocumentPaginator> paginators = new List<DocumentPaginator>();
            foreach (var paginator in Paginators)
            {
                var lsdp = paginator as LSDocumentPaginator;
                if (lsdp != null)
                {
                    var cloned = lsdp.Clone();
                    if (lsdp.UsesParentProperties)
                        cloned.Properties = parentProperties;
                    paginators.Add(cloned);
                }
                else
                {
                    // DocumentPaginator has no Clone, so the clone holds the same instance as this
                    // paginator.
                    paginators.Add(paginator);
                }
            }
            return new MergedLSDocumentPaginator(parentProperties, paginators);
        }

        public override void ComputePageCount()
        {
            foreach (DocumentPaginator i in this.Paginators)
                i.ComputePageCount();
        }
        public override DocumentPage GetPage(int pageNumber)
        {
            if (0 > pageNumber)
                throw new ArgumentOutOfRangeException(nameof(pageNumber));
            // num is the first merged index of the current child; with children of 3 and 5 pages,
            // index 4 falls in the second child as its page 1.
            int num = 0;
            foreach (DocumentPaginator i in this.Paginators)
            {
                if (pageNumber >= num && pageNumber < num + i.PageCount)
                    return i.GetPage(pageNumber - num);
                num += i.PageCount;
            }
            // An index past the last page gives DocumentPage.Missing instead of throwing.
            return DocumentPage.Missing;
        }
        public void Insert(int index, DocumentPaginator paginator)
        {
            Paginators.Insert(index, paginator);
        }
        protected override void OnCriticalPagePropertyChanged()
        {
            base.OnCriticalPagePropertyChanged();
            if (Paginators == null)
                return;
            foreach (var paginator in Paginators)
            {
                var lsdp = paginator as LSDocumentPaginator;
                // Children that share this Properties instance already have the flag; only
                // IsPreview is copied to the others.
                if (lsdp != null && lsdp.Properties != this.Properties)
                    lsdp.Properties.IsPreview = Properties.IsPreview;
            }
        }
        protected override void OnDispose()
        {
            foreach (var paginator in Paginators)
                paginator.TryDispose();
            base.OnDispose();
        }
    }
}
