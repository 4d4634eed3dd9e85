/*
 * Runs work items on a fixed set of worker threads, coordinated by one extra thread. Add and
 * Override store an item through the abstract storage methods and wake the coordinator. The
 * coordinator pulls items through TryGetNextWorkItem and hands each one to a free worker from the
 * pool. When no worker is free, it sleeps until the pool reports a released worker. Subclasses
 * decide where items are kept and can observe each stage of a run through the virtual hooks.
 */
using de.BrileTia.Core.Collection;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using System.Diagnostics;

namespace de.BrileTia.Core.Threading
{
    /// <summary>
    /// Called by the worker pool when a worker handle is released, so the coordinator looks for
    /// work again.
    /// </summary>
    public interface IBackgroundQueue
    {
        void OnBackgroundWorkerHandleReleased();
    }

    public abstract class BackgroundQueue : IDisposable, IBackgroundQueue
    {
        public BackgroundQueue(int workerThreadCount, string queueThreadNamePrefix=null)
        {
            // The prefix is built before the count is checked. For example, the default prefix for
            // MemoryBackgroundQueue is "MemoryBackgroundQueue - ".
            this.ThreadNamePrefix = (queueThreadNamePrefix ?? this.GetType().Name) + " - ";

            if (0 >= workerThreadCount)
            {
                throw new ArgumentOutOfRangeException(nameof(workerThreadCount), "workerThreadCount must be `workerThreadCount > 0`!");
            }
            // The prefix always ends in " - ", so it is never null here.
            this.TraceSource = new TraceSource(this.ThreadNamePrefix??"BackgroundQueue");
            this.workerPool = this.MakeWorkerPool(workerThreadCount, this.ThreadNamePrefix);
            // The event starts signalled, so the coordinator checks storage as soon as it starts.
            // The pool is created before the coordinator thread starts.
            this.coordinatorWaitHandle = new ManualResetEvent(true);
            this.coordinatorThread = new Thread(this.CoordinatorEntry);
            this.coordinatorThread.Name = this.ThreadNamePrefix + "Coordinator";
            this.coordinatorThread.Start();
        }

        public string ThreadNamePrefix { get; }
        public TraceSource TraceSource { get; }

        public IEnumerable<IBackgroundQueueWorker> BackgroundWorker => this.workerPool.BackgroundWorker;

        public int WorkerThreadCount
        {
            get => this.workerPool.TotalItemsCount;
        }

        public void Add(IWorkItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            this.SaveWorkItemToStorage(item);
            this.TraceSource.TraceInformation("Added {0}", item, Thread.CurrentThread.Name ?? Thread.CurrentThread.ManagedThreadId.ToString());
            // Wakes the coordinator after the item is stored, so the new item can be found.
            this.coordinatorWaitHandle.Set();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Stores the item through UpdateWorkItemInStorage and wakes the coordinator, just as Add
        /// does.
        /// </summary>
        public void Override(IWorkItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            this.UpdateWorkItemInStorage(item);
            this.coordinatorWaitHandle.Set();
        }

        /// <summary>
        /// Removing an item adds no work, so the coordinator is not woken.
        /// </summary>
        public void Remove(IWorkItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            this.RemoveWorkItemFromStorage(item);
        }

        void IBackgroundQueue.OnBackgroundWorkerHandleReleased()
        {
            this.coordinatorWaitHandle.Set();
        }
        internal void InternalOnStartedWorker(BackgroundQueueWorker backgroundQueueWorker, IWorkItem workItem, BackgroundQueueWorkerProgress currentProgress)
        {
            this.OnStartedWorker(backgroundQueueWorker, workItem, currentProgress);
        }
        internal void InternalOnStoppingWorker(BackgroundQueueWorker backgroundQueueWorker, IWorkItem workItem, BackgroundQueueWorkerProgress currentProgress)
        {
            this.OnStoppingWorker(backgroundQueueWorker, workItem, currentProgress);
        }
        internal bool InternalOnWorkFailed(BackgroundQueueWorker backgroundQueueWorker, IWorkItem workItem, BackgroundQueueWorkerProgress currentProgress, Exception ex)
        {
            return this.OnWorkFailed(backgroundQueueWorker, workItem, currentProgress, ex);
        }

        /// <summary>
        /// The flag is set before the signal, so the woken coordinator sees it and leaves its loop.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }
            this.isDisposed = true;
            this.workerPool.Dispose();
            this.coordinatorWaitHandle.Set();
        }
        /// <summary>
        /// Called on the coordinator thread when storage has no item, just before it pauses.
        /// </summary>
        protected virtual void OnNoWork()
        {
        }
        /// <summary>
        /// Called on the coordinator thread when an item was taken from storage but every worker
        /// was busy.
        /// </summary>
        protected virtual void OnNoWorkerAvailable(IWorkItem work)
        {
        }
        protected virtual void OnStartedWorker(IBackgroundQueueWorker worker, IWorkItem item, IProgress progress)
        {
        }
        /// <summary>
        /// Runs on the coordinator thread before the item is handed to the worker. The other worker
        /// hooks run on the worker's own thread.
        /// </summary>
        protected virtual void OnStartingWorker(IBackgroundQueueWorker worker, IWorkItem work)
        {
        }
        protected virtual void OnStoppingWorker(IBackgroundQueueWorker worker, IWorkItem work, IProgress progress)
        {
        }
        /// <summary>
        /// Return true to absorb the exception. Returning false makes the worker throw it, wrapped
        /// in an AggregateException, on its thread.
        /// </summary>
        protected virtual bool OnWorkFailed(IBackgroundQueueWorker worker, IWorkItem work, IProgress progress, Exception exception)
        {
            return false;
        }

        protected abstract void RemoveWorkItemFromStorage(IWorkItem item);

        protected abstract void SaveWorkItemToStorage(IWorkItem item);

        protected abstract bool TryGetNextWorkItem(out IWorkItem item);

        protected abstract void UpdateWorkItemInStorage(IWorkItem item);

        private readonly Thread coordinatorThread;
        private readonly ManualResetEvent coordinatorWaitHandle;
        private readonly BackgroundQueueWorkerPool workerPool;

        private bool isDisposed = false;

        private void CoordinatorEntry(object obj)
        {
            while (true)
            {
                // A timeout still falls through to the storage check, so storage is checked at
                // least every 10 seconds even without a Set.
                if (!this.coordinatorWaitHandle.WaitOne(TimeSpan.FromSeconds(10)))
                {
                    this.TraceSource.TraceInformation("Timeout rechecking", this.coordinatorThread.Name);
                }
                if (this.isDisposed)
                {
                    return;
                }
                if (this.TryGetNextWorkItem(out IWorkItem item))
                {
                    this.TraceSource.TraceInformation("Found work! {0}", item, this.coordinatorThread.Name);
                    // Does not block. A null handle means every worker is busy.
                    var handle = this.workerPool.GetFreeWorkerHandle();
                    if (handle != null)
                    {
                        this.TraceSource.TraceInformation("Starting worker...", this.coordinatorThread.Name);
                        this.OnStartingWorker(handle.Item, item);
                        handle.Item.SetWork(handle, item);
                        // Stays signalled so that the loop immediately looks for a further item.
                        this.coordinatorWaitHandle.Set();
                    }
                    else
                    {
                        this.TraceSource.TraceInformation("No worker available!", this.coordinatorThread.Name);
                        this.OnNoWorkerAvailable(item);
                        // The item was taken from the storage already; OnNoWorkerAvailable keeps
                        // it (MemoryBackgroundQueue hands it out first again).
                        this.coordinatorWaitHandle.Reset();
                    }
                }
                else
                {
                    this.TraceSource.TraceInformation("No work! pausing...", this.coordinatorThread.Name);
                    this.OnNoWork();
                    // Pauses until Add, Override, a released worker or Dispose signals again, or
                    // until the timeout.
                    this.coordinatorWaitHandle.Reset();
                }
            }
        }

        private BackgroundQueueWorkerPool MakeWorkerPool(int workerThreadCount, string threadNamePrefix)
        {
            BackgroundQueueWorker[] workers = new BackgroundQueueWorker[workerThreadCount];

            for (int i = 0; i < workerThreadCount; i++)
            {
                // Example: the prefix "MemoryBackgroundQueue - " and index 0 give
                // "MemoryBackgroundQueue - 0. Worker". Each worker starts its own thread in its
                // constructor.
                string name = threadNamePrefix+i+". Worker";
                workers[i] = new BackgroundQueueWorker(this, name);
            }
            return new BackgroundQueueWorkerPool(this, workers);
        }
    }

    
}
