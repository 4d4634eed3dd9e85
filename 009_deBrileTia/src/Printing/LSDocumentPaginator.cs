using de.BrileTia.Core;
using de.BrileTia.Printing.Controls;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Documents;

namespace de.BrileTia.Printing
{
    public abstract class LSDocumentPaginator : DocumentPaginator, INotifyPropertyChanged, IDisposable, ICloneable<LSDocumentPaginator>, ICloneable
    {
        private LSDocumentPaginator _Parent;
        private DocumentProperties _Properties;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// The page count is treated as final at all times until disposal.
        /// </summary>
        public override bool IsPageCountValid
        {
            get { return !IsDisposed; }
        }
        public LSDocumentPaginator Parent
        {
            get { return _Parent; }
            internal set
            {
                // A parent can be assigned only once; to move a paginator, first set Parent to
                // null, then assign the new one.
                if (_Parent != null && value != null)
                    throw new InvalidOperationException("Parent already assigned!");

                _Parent = value;
            }
        }
        public DocumentProperties Properties
        {
            get { return _Properties; }
            protected internal set
            {
                // Detach from the replaced object first, or its changes would keep reaching this
                // paginator after the swap.
                if (_Properties != null)
                {
                    _Properties.CriticalPropertyChanged -= Properties_CriticalPropertyChanged;
                    _Properties.PropertyChanged -= Properties_PropertyChanged;
                }

                // Assigning null throws and leaves the previous object and its subscriptions
                // unchanged. Because the constructor goes through this setter,
                // OnCriticalPagePropertyChanged runs before any derived constructor body, so
                // overrides must cope with uninitialised derived fields.
                _Properties = value ?? throw new ArgumentNullException();

                _Properties.CriticalPropertyChanged += Properties_CriticalPropertyChanged;
                _Properties.PropertyChanged += Properties_PropertyChanged;

                OnCriticalPagePropertyChanged();
            }
        }
        public override IDocumentPaginatorSource Source
        {
            get { return null; }
        }
        public bool UsesParentProperties
        {
            // Reference comparison: true only when this paginator holds the parent's own instance,
            // not an equal copy.
            get { return Parent != null && Parent.Properties == Properties; }
        }

        public LSDocumentPaginator(DocumentProperties properties)
        {
            Properties = properties;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        public virtual int GetChildPageNumberOffset(DocumentPaginator child)
        {
            throw new NotSupportedException();
        }
        public virtual PrintPreviewSettings GetDefaultPrintSettings()
        {
            return null;
        }

        protected virtual void OnCriticalPagePropertyChanged()
        {
        }
        protected virtual void OnDispose()
        {
        }
        protected virtual void OnPagePropertyChanged(string propertyName)
        {
        }
        protected void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        object ICloneable.Clone()
        {
            return Clone();
        }

        public abstract LSDocumentPaginator Clone();

        private void Dispose(bool disposing)
        {
            // Repeated Dispose calls are no-ops, so OnDispose runs at most once.
            if (IsDisposed)
                return;

            if (disposing)
                OnDispose();

            IsDisposed = true;
        }

        private void Properties_CriticalPropertyChanged(object sender, EventArgs e)
        {
            OnCriticalPagePropertyChanged();
        }
        private void Properties_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPagePropertyChanged(e.PropertyName);
        }
    }
}
