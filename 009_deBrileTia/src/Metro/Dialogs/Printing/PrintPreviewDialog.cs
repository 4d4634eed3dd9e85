/*
 * Wraps a DocumentPaginator as a dialog that opens a PrintPreviewWindow. For an
 * LSDocumentPaginator with a name, the fixed title is a localized preview string followed by that
 * name, and the window-state file name comes from the paginator's group name or name.
 */
using de.BrileTia.Core;
using de.BrileTia.Printing;
using System.Windows.Documents;

namespace de.BrileTia.Metro.Dialogs.Printing
{
    public class PrintPreviewDialog : MetroDialogBase
    {
        private readonly string _Title;

        public
        PrintPreviewDialog(DocumentPaginator document)
        {
            this.SaveWindowStates = true;
            this.Document = document;
            // A paginator named "Invoice" gives the localized preview text followed by " -
            // Invoice"; an empty or missing name gives the localized text alone.
            if (this.Document is LSDocumentPaginator paginator && string.IsNullOrEmpty(paginator.Properties.Name) == false)
            {
                this._Title = StringResourceLoader.Instance.FindString("printPreview") + " - " + paginator.Properties.Name;
            }
            else
            {
                this._Title = StringResourceLoader.Instance.FindString("printPreview");
            }
        }

        public DocumentPaginator
        Document
        { get; }

        public override string Title
        {
            get
            {
                return this._Title;
            }
            set
            {
                // The title is fixed at construction, so assigning it throws.
                throw new System.NotSupportedException();
            }
        }

        protected override bool AllowShow
        {
            get
            {
                return true;
            }
        }

        protected override bool AllowShowDialog
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The single element is the group name, or the name when the group name is null or empty.
        /// Paginators of any other type give null.
        /// </summary>
        public override
        object[] GetSaveWindowStatesFileNameAttribute()
        {
            if (this.Document is LSDocumentPaginator paginator)
            {
                return new object[]
                {
                    !string.IsNullOrEmpty(paginator.Properties.GroupName) ? paginator.Properties.GroupName : paginator.Properties.Name
                };
            }
            return null;
        }

        protected
        override MahApps.Metro.Controls.MetroWindow
        GetDialogInstance()
        {
            return new PrintPreviewWindow(this.Document, this);
        }
    }
}
