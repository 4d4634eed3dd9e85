/*
 * Composite paginator that relays to an ordered set of child DocumentPaginators, whose pages
 * follow one another in collection order. The nested collection keeps each child's Parent link and
 * PagesChanged subscription in step with membership. Every insert, remove or clear, and every
 * child page change, is reported upward as a change of all pages. Page counting fans out to the
 * children; the asynchronous path counts completions with Interlocked and raises one
 * ComputePageCountCompleted after the last child reports, merging errors and cancellations.
 * Disposing the relay disposes each child that is IDisposable.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Documents;

using de.BrileTia.Core;
using de.BrileTia.Printing.Controls;

namespace de.BrileTia.Printing
{
    public abstract class DocumentPaginatorRelay : LSDocumentPaginator
    {
        #region Constructors and Destructors

        /// <summary>
        /// Children are added through the collection's hooks, which link each one to this relay.
        /// </summary>
        public DocumentPaginatorRelay(DocumentProperties properties, System.Collections.Generic.IEnumerable<DocumentPaginator> paginators)
            : base(properties)
        {
            this.Paginators = new DocumentPaginatorCollection(this, paginators);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Valid only when the base reports valid, at least one child exists and every child is
        /// valid; an empty relay reports false.
        /// </summary>
        public override bool IsPageCountValid
        {
            get
            {
                if (!base.IsPageCountValid)
                {
                    return false;
                }

                bool atLeastOne = false;
                foreach (DocumentPaginator paginator in this.Paginators)
                {
                    atLeastOne = true;

                    if (!paginator.IsPageCountValid)
                    {
                        return false;
                    }
                }

                return atLeastOne;
            }
        }
        #endregion

        #region Protected Properties

        /// <summary>
        /// Set once in the constructor; derived relays change their children only through this
        /// collection.
        /// </summary>
        protected DocumentPaginatorCollection Paginators
        {
            get;
        }
        #endregion

        #region Public Methods

        public override void ComputePageCount()
        {
            // Counts each child's pages in collection order on the calling thread; the relay
            // raises no completion event of its own here.
            foreach (DocumentPaginator paginator in this.Paginators)
            {
                paginator.ComputePageCount();
            }
        }

        public override void ComputePageCountAsync(object userState)
        {
            // userState goes both to each child and to the relay's own completion event.
            this.DoComputePageCountAsync(userState, ((d) => d.ComputePageCountAsync(userState)));
        }

        public override void ComputePageCountAsync()
        {
            this.DoComputePageCountAsync(null, ((d) => d.ComputePageCountAsync()));
        }

        public override int GetChildPageNumberOffset(DocumentPaginator child)
        {
            // Sums the PageCount of the children before child, compared by reference; with
            // children of 3 and 5 pages, the third child's offset is 8 and the first child's is 0.
            // A child that is not found throws ArgumentException.
            int index = 0;
            foreach (DocumentPaginator paginator in Paginators)
            {
                if (paginator == child)
                {
                    return index;
                }
                index += paginator.PageCount;
            }
            throw new ArgumentException(string.Format("Element {0} is not a member of this {1}!", nameof(child), typeof(DocumentPaginatorRelay)), nameof(child));
        }

        public virtual PrintPreviewSettings GetDefaultPrintSettings()
        {
            // The base returns null; derived relays can override this to supply print settings.
            return null;
        }
        #endregion
        #region Protected Methods
        protected void InitializeChildPaginator(DocumentPaginator paginator)
        {
            // Paginators that are not LSDocumentPaginator get only the PagesChanged subscription,
            // because Parent exists only on that type.
            if (paginator is LSDocumentPaginator lsPaginator)
            {
                lsPaginator.Parent = this;
            }

            paginator.PagesChanged += this.Paginator_PagesChanged;
        }

        /// <summary>
        /// Start 0 with count int.MaxValue marks every page as changed; child page ranges are never
        /// translated into relay page numbers.
        /// </summary>
        protected override void OnCriticalPagePropertyChanged()
        {
            // We need to notify all parents that all pages have been changed
            this.OnPagesChanged(new PagesChangedEventArgs(0, int.MaxValue));
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            foreach (DocumentPaginator paginator in Paginators)
            {
                // Each child the relay holds is disposed with it, so children belong to the relay.
                if (paginator is IDisposable disp)
                {
                    disp.Dispose();
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Does the compute page count asynchronous.
        /// </summary>
        /// <param name="userState">State of the user.</param>
        /// <param name="invokeComputePageCountCallback">The invoke compute page count callback.</param>
        private void DoComputePageCountAsync(object userState, Action<DocumentPaginator> invokeComputePageCountCallback)
        {
            // toComplete and cancelCount are captured by the local handler and changed with
            // Interlocked, because children can complete on different threads.
            int toComplete = Paginators.Count;
            int cancelCount = 0;
            ConcurrentBag<Exception> exceptions = new ConcurrentBag<Exception>();

            // With no children, completion is raised at once, uncancelled and without an error.
            if (toComplete == 0)
            {
                OnComputePageCountCompleted(new AsyncCompletedEventArgs(null, false, userState));
                return;
            }

            foreach (DocumentPaginator paginator in Paginators)
            {
                // Subscribing before starting each child also catches a child that completes
                // synchronously inside the call.
                paginator.ComputePageCountCompleted += Paginator_ComputePageCountCompleted;
                invokeComputePageCountCallback.Invoke(paginator);
            }

            void Paginator_ComputePageCountCompleted(object sender, AsyncCompletedEventArgs e)
            {
                ((DocumentPaginator)sender).ComputePageCountCompleted -= Paginator_ComputePageCountCompleted;

                // Errors go into a ConcurrentBag for the same cross-thread reason.
                if (e.Error is Exception error)
                {
                    exceptions.Add(error);
                }

                if (e.Cancelled)
                {
                    System.Threading.Interlocked.Increment(ref cancelCount);
                }

                // Only the decrement that reaches zero raises the relay's event, so it fires once.
                // For example, three children with one failure and one cancellation give one event
                // with Cancelled true and an AggregateException holding one error.
                if (System.Threading.Interlocked.Decrement(ref toComplete) == 0)
                {
                    AggregateException exception = null;
                    if (exceptions.Count > 0)
                    {
                        exception = new AggregateException(exceptions);
                    }
                    OnComputePageCountCompleted(new AsyncCompletedEventArgs(exception, (cancelCount > 0), userState));
                }
            }
        }

        private void Paginator_PagesChanged(object sender, PagesChangedEventArgs e)
        {
            // We need to notify all parents that all pages have been changed
            this.OnPagesChanged(new PagesChangedEventArgs(0, int.MaxValue));
        }
        #endregion

        /// <summary>
        /// The collection's hooks keep Parent links and PagesChanged subscriptions matching
        /// membership. SetItem always throws, so replacing an element takes RemoveAt followed by
        /// Insert.
        /// </summary>
        protected class DocumentPaginatorCollection : Collection<DocumentPaginator>
        {
            #region Constructors and Destructors

            public DocumentPaginatorCollection(DocumentPaginatorRelay relay, System.Collections.Generic.IEnumerable<DocumentPaginator> paginators)
            {
                // InsertItem reads Relay, so Relay is assigned before any item is added; a null
                // paginators argument leaves the collection empty.
                this.Relay = relay;

                if (paginators != null)
                {
                    this.AddRange(paginators);
                }
            }

            #endregion

            #region Public Properties
            public DocumentPaginatorRelay Relay { get; }
            #endregion

            #region Protected Methods

            protected override void ClearItems()
            {
                // Each child is detached before base.ClearItems empties the list, and the change
                // is reported once for the whole clear.
                foreach(DocumentPaginator paginator in this)
                {
                    if (paginator is LSDocumentPaginator lsPaginator)
                    {
                        lsPaginator.Parent = null;
                    }

                    paginator.PagesChanged -= this.Relay.Paginator_PagesChanged;
                }

                base.ClearItems();

                this.Relay.OnCriticalPagePropertyChanged();
            }

            protected override void InsertItem(int index, DocumentPaginator item)
            {
                if (item is LSDocumentPaginator lsPaginator)
                {
                    lsPaginator.Parent = this.Relay;
                }

                item.PagesChanged += this.Relay.Paginator_PagesChanged;
                base.InsertItem(index, item);

                this.Relay.OnCriticalPagePropertyChanged();
            }

            protected override void RemoveItem(int index)
            {
                // The element is read before base.RemoveItem, because after the removal the index
                // names the next element.
                DocumentPaginator item = this[index];
                if (item is LSDocumentPaginator lsPaginator)
                {
                    lsPaginator.Parent = null;
                }

                item.PagesChanged -= this.Relay.Paginator_PagesChanged;
                base.RemoveItem(index);

                this.Relay.OnCriticalPagePropertyChanged();
            }

            protected override void SetItem(int index, DocumentPaginator item)
            {
                throw new NotSupportedException();
            }
            #endregion
        }
    }
}
