/*
 * Pools the queue's workers. Every time a worker is released, the pool notifies the queue so that
 * a waiting coordinator retries.
 */
using de.BrileTia.Core.Collection;
using System.Collections.Generic;

namespace de.BrileTia.Core.Threading
{
    internal class BackgroundQueueWorkerPool : Pool<BackgroundQueueWorker, BackgroundQueueWorkerPoolItemHandle>
    {
        public BackgroundQueueWorkerPool(IBackgroundQueue queue, IEnumerable<BackgroundQueueWorker> workers) : base(workers)
        {
            this.Queue = queue;
        }

        public IBackgroundQueue Queue { get; }

        /// <summary>
        /// Exposes every pooled worker, busy or free, as the public worker interface.
        /// </summary>
        internal IEnumerable<IBackgroundQueueWorker> BackgroundWorker => this.PoolItems;

        /// <summary>
        /// Does not block. The coordinator treats a null result as having no free worker.
        /// </summary>
        public BackgroundQueueWorkerPoolItemHandle GetFreeWorkerHandle()
        {
            return this.Get(PoolGetMode.NonBlocking);
        }

        protected override BackgroundQueueWorkerPoolItemHandle GetPoolItemHandleInstance()
        {
            return new BackgroundQueueWorkerPoolItemHandle();
        }
        /// <summary>
        /// The base release runs first, so the worker is already free when the coordinator wakes
        /// and asks again.
        /// </summary>
        protected override void OnReleased(BackgroundQueueWorker item, ReleaseActionType releaseActionType)
        {
            base.OnReleased(item, releaseActionType);
            this.Queue.OnBackgroundWorkerHandleReleased();
        }
    }
}
