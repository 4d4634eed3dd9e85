/*
 * Runs one work item at a time on a dedicated thread. The thread sleeps on an AutoResetEvent until
 * SetWork stores an item and the pool handle, then signals. The thread then runs the item with a
 * fresh progress object and reports start, failure and stop to the owning queue. It disposes an
 * IDisposable item, clears its state and disposes the handle so the pool regains the worker.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace de.BrileTia.Core.Threading
{
    internal class BackgroundQueueWorker : IDisposable, IBackgroundQueueWorker
    {
        public BackgroundQueueWorker(BackgroundQueue queue, string workerName)
        {
            this.Queue = queue;
            this.Name = workerName;
            this.waitHandle = new AutoResetEvent(false);
            this.thread = new Thread(this.ThreadEntry);
            this.thread.Name = this.Name;
            this.thread.Start();
        }

        public BackgroundQueueWorkerProgress CurrentProgress { get; private set; }

        /// <summary>
        /// True only while a run is in progress. Both values are cleared together when the run
        /// ends.
        /// </summary>
        public bool HasWork => this.WorkItem != null && this.CurrentProgress != null;

        public string Name { get; }
        public BackgroundQueue Queue { get; }

        public IWorkItem WorkItem { get; private set; }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void SetWork(Collection.PoolItemHandle<BackgroundQueueWorker> workerPoolItem, IWorkItem item)
        {
            // A disposed worker gives the handle back and disposes the item instead of running it.
            if(this.isDisposed)
            {
                workerPoolItem?.Release();
                if(item is IDisposable disp)
                {
                    disp.Dispose();
                }
                return;
            }
            this.WorkItem = item;
            this.currentWorkPoolItem = workerPoolItem;
            this.waitHandle.Set();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }
            this.isDisposed = true;
            // Keeps signalling until the thread ends, so a thread waiting for work wakes and sees
            // the flag. The caller blocks until any running item has finished.
            while (this.thread.IsAlive)
            {
                this.waitHandle.Set();
                Thread.Sleep(1);
            }
            this.waitHandle.Dispose();
        }

        private readonly Thread thread;
        private readonly AutoResetEvent waitHandle;

        private Collection.PoolItemHandle<BackgroundQueueWorker> currentWorkPoolItem;
        private bool isDisposed;

        private void ThreadEntry()
        {
            this.Queue.TraceSource.TraceInformation("Started worker Thread!", this.Name);
            while (!this.isDisposed)
            {
                this.Queue.TraceSource.TraceInformation("Waiting for work...", this.Name);
                this.waitHandle.WaitOne();
                // Checked again after waking, because Dispose also signals and then there is no
                // item to run.
                if(this.isDisposed)
                {
                    break;
                }

                this.Queue.TraceSource.TraceInformation("Starting work... ", this.Name);
                try
                {
                    // Each run gets a new progress object, which is handed to every hook and to
                    // Execute.
                    this.CurrentProgress = new BackgroundQueueWorkerProgress();
                    this.Queue.InternalOnStartedWorker(this, this.WorkItem, this.CurrentProgress);
                    this.WorkItem.Execute(this.Queue, this.CurrentProgress);
                }
                catch (Exception ex)
                {
                    // When the queue does not absorb the failure, the finally block still runs
                    // first. The exception then leaves this method and ends the worker's loop.
                    if(!this.Queue.InternalOnWorkFailed(this,this.WorkItem, this.CurrentProgress, ex))
                    {
                        throw new AggregateException("Work failed!", ex);
                    }
                }
                finally
                {
                    this.Queue.InternalOnStoppingWorker(this, this.WorkItem, this.CurrentProgress);
                    // The worker owns the item's disposal once the run is over, whether the run
                    // succeeded or failed.
                    if (this.WorkItem is IDisposable disp)
                    {
                        disp.Dispose();
                    }
                    this.WorkItem = null;
                    this.CurrentProgress = null;
                    // Disposing the handle returns this worker to the pool and, through
                    // OnReleased, wakes the coordinator. The field is cleared first, so a handle
                    // that the coordinator's next SetWork stores is kept.
                    Interlocked.Exchange(ref this.currentWorkPoolItem, null)?.Dispose();
                }
                this.Queue.TraceSource.TraceInformation("Done!", this.Name);
            }

            this.Queue.TraceSource.TraceInformation("Stopped worker Thread!", this.Name);
        }
    }
}
