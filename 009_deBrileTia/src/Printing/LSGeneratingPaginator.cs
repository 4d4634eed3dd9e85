/*
 * Runs a paginator's page-count computation on its own STA thread, which hosts a WPF dispatcher.
 * The constructor starts that thread and waits until the thread has published its dispatcher.
 * ComputePageCount then sends the abstract InternalComputePageCount to that thread, and a
 * lock-guarded IsGenerating flag stops two runs from overlapping. A change to a critical page
 * property marks the result dirty and reports that all pages changed, so IsPageCountValid stays
 * false until the next successful run. Disposing shuts the dispatcher down and waits for the
 * thread to end.
 */
using de.BrileTia.Core;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;

namespace de.BrileTia.Printing
{
    public abstract class LSGeneratingPaginator : LSDocumentPaginator
    {
        /// <summary>
        /// This thread runs every page-count computation through its dispatcher; it is created once
        /// per instance and stopped by OnDispose.
        /// </summary>
        private readonly Thread layoutThread;
        /// <summary>
        /// Guards the check-and-set of IsGenerating so that two callers cannot both start a run.
        /// </summary>
        private readonly object isGeneratingLock = new object();
        private bool _IsDirty;
        private bool _IsGenerating;
        protected abstract void InternalComputePageCount();
        /// <summary>
        /// LayoutThreadEntry sets this on the layout thread; the constructor polls it until it is
        /// no longer null.
        /// </summary>
        private Dispatcher layoutDispatcher;
        public event EventHandler<LSGenericEventArgs<bool>> CanGenerateChanged;
        public event EventHandler<LSGenericEventArgs<bool>> IsGeneratingChanged;
        public LSGeneratingPaginator(DocumentProperties properties)
                : base(properties)
        {
            // Starts dirty so that IsPageCountValid stays false until the first computation
            // finishes.
            this.IsDirty = true;
            layoutThread = new Thread(LayoutThreadEntry);
            // A paginator nobody disposes must not keep the program from ending.
            layoutThread.IsBackground = true;
            UpdateLayoutThreadName();
            layoutThread.SetApartmentState(ApartmentState.STA);
            layoutThread.Start();
            // Polls every 100 ms until the new thread has stored its dispatcher; without this
            // wait, ComputePageCount could call Invoke on a null dispatcher.
            while (layoutDispatcher == null)
                Task.Delay(100).Wait();
        }
        /// <summary>
        /// False when disposed, during a run, or when the page size is empty or has a side that is
        /// not positive; for example, a 0 x 842 size blocks generation.
        /// </summary>
        public virtual bool CanGenerate
        {
            get
            {
                if (IsDisposed)
                    return false;
                if (IsGenerating)
                    return false;

                if (Properties.Size.IsEmpty)
                    return false;
                if (Properties.Size.Width <= 0 || Properties.Size.Height <= 0)
                    return false;
                return true;
            }
        }

        public bool IsGenerating
        {
            get
            {
                return _IsGenerating;
            }
            // Each assignment raises both change events and PropertyChanged, even when the value
            // is unchanged; ComputePageCount sets it inside isGeneratingLock, so those handlers
            // run while the lock is held.
            protected set
            {
                _IsGenerating = value;
                RaiseIsGeneratingChanged();
                RaiseCanGenerateChanged();
                RaisePropertyChanged(nameof(IsGenerating));
            }
        }

        /// <summary>
        /// Valid only while the base reports a valid count and nothing has invalidated the result
        /// since the last completed run.
        /// </summary>
        public override bool IsPageCountValid
        {
            get
            {
                if (!base.IsPageCountValid)
                    return false;
                if (IsDirty)
                    return false;
                return true;
            }
        }

        public override Size PageSize
        {
            get { return Properties.Size; }
            set { Properties.Size = value; }
        }

        protected bool IsDirty
        {
            get
            {
                return _IsDirty;
            }
            private set
            {
                _IsDirty = value;
                RaisePropertyChanged(nameof(IsDirty));
            }
        }

        /// <summary>
        /// Returns silently when generation is not possible or a run is active, and leaves IsDirty
        /// as it is. A call from the layout thread runs inline; a call from any other thread blocks
        /// in Invoke until the work is done. IsGenerating is reset in finally, but IsDirty is
        /// cleared only when InternalComputePageCount returns without throwing.
        /// </summary>
        public sealed override void ComputePageCount()
        {
            if (!CanGenerate)
                return;

            lock (isGeneratingLock)
            {
                if (IsGenerating)
                    return;
                IsGenerating = true;
            }
            try
            {
                if (Thread.CurrentThread == layoutThread)
                    InternalComputePageCount();
                else
                    layoutDispatcher.Invoke(InternalComputePageCount);
            }
            finally
            {
                lock (isGeneratingLock)
                {
                    IsGenerating = false;
                }
            }
            IsDirty = false;
            RaisePropertyChanged(nameof(IsPageCountValid));
            RaisePropertyChanged(nameof(PageCount));
        }
        /// <summary>
        /// Returns without raising completion if a run is already in progress. Otherwise it queues
        /// the work at Send priority on the layout thread and reports success, cancellation when
        /// the run left no valid page count (empty page size, or another run came first), or the
        /// caught exception through OnComputePageCountCompleted.
        /// </summary>
        public override void ComputePageCountAsync(object userState)
        {
            lock (isGeneratingLock)
            {
                if (IsGenerating)
                    return;
            }
            layoutDispatcher.InvokeAsync(() =>
            {
                try
                {
                    ComputePageCount();
                    // Cancelled is worked out afterwards: it is true whenever the page count is
                    // still not valid, whatever stopped the run.
                    OnComputePageCountCompleted(new AsyncCompletedEventArgs(null, !IsPageCountValid, userState));
                }
                catch (Exception ex)
                {
                    OnComputePageCountCompleted(new AsyncCompletedEventArgs(ex, false, userState));
                }
            }, DispatcherPriority.Send);
        }
        /// <summary>
        /// A range from page 0 to int.MaxValue tells listeners that any page may have changed.
        /// </summary>
        protected virtual void Invalidate()
        {
            IsDirty = true;
            OnPagesChanged(new PagesChangedEventArgs(0, int.MaxValue));
        }
        protected virtual void OnCanGenerateChanged(LSGenericEventArgs<bool> args)
        {
            RaisePropertyChanged(nameof(CanGenerate));
        }
        protected override void OnCriticalPagePropertyChanged()
        {
            Invalidate();
            base.OnCriticalPagePropertyChanged();
        }

        protected override void OnDispose()
        {
            // Requests shutdown only when none has started or finished, then polls every 100 ms
            // until the thread has left Dispatcher.Run, before the base cleanup runs.
            if (!layoutDispatcher.HasShutdownStarted && !layoutDispatcher.HasShutdownFinished)
                layoutDispatcher.InvokeShutdown();
            while (layoutThread.IsAlive)
                Task.Delay(100).Wait();
            base.OnDispose();
        }
        /// <summary>
        /// Empty hook for subclasses; it runs before the IsGeneratingChanged subscribers are
        /// notified.
        /// </summary>
        protected virtual void OnIsGeneratingChanged(LSGenericEventArgs<bool> args)
        {

        }
        protected override void OnPagePropertyChanged(string propertyName)
        {
            base.OnPagePropertyChanged(propertyName);
            // A null or empty name means all properties changed. The thread keeps the name it
            // got in the constructor, because .NET Framework lets a thread be named only once.
            if (string.IsNullOrEmpty(propertyName) || propertyName == nameof(Properties.Name))
                UpdateLayoutThreadName();
        }
        /// <summary>
        /// Runs on the layout thread: stores that thread's dispatcher for the waiting constructor,
        /// then stays in the message loop until shutdown.
        /// </summary>
        private void LayoutThreadEntry()
        {
            layoutDispatcher = Dispatcher.CurrentDispatcher;
            Dispatcher.Run();
        }
        private void RaiseCanGenerateChanged()
        {
            // The argument holds CanGenerate as read after IsGenerating was updated, so it is
            // false while a run is active.
            var args = new LSGenericEventArgs<bool>(CanGenerate);
            OnCanGenerateChanged(args);
            CanGenerateChanged?.Invoke(this, args);
        }
        private void RaiseIsGeneratingChanged()
        {
            var args = new LSGenericEventArgs<bool>(IsGenerating);
            OnIsGeneratingChanged(args);
            IsGeneratingChanged?.Invoke(this, args);
        }
        private void UpdateLayoutThreadName()
        {
            // .NET Framework throws when a thread's name is set a second time.
            if (layoutThread.Name == null)
                layoutThread.Name = "LayoutThred - " + this.GetType().Name + " '" + this.Properties.Name + "'";
        }

    }
}
