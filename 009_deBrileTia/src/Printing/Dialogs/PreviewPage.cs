using System.Windows.Documents;
using System.Windows.Media;

namespace de.BrileTia.Printing.Dialogs
{
    /// <summary>
    /// One page of the print preview. The page is asked from the paginator only when the preview
    /// first shows it, so pages scrolled past are never built.
    /// </summary>
    public class PreviewPage
    {
        private Visual _Visual;

        public PreviewPage(DocumentPaginator paginator, int pageIndex)
        {
            this.Paginator = paginator;
            this.PageIndex = pageIndex;
        }

        /// <summary>
        /// Zero-based index of the page in the document.
        /// </summary>
        public int PageIndex { get; }

        public int PageNumber => this.PageIndex + 1;

        public DocumentPaginator Paginator { get; }

        public Visual Visual
        {
            get
            {
                if (this._Visual == null)
                {
                    this._Visual = this.Paginator.GetPage(this.PageIndex)?.Visual;
                }
                return this._Visual;
            }
        }
    }
}
