/*
 * A BackgroundQueue that keeps its items in a ConcurrentQueue in memory, in first-in, first-out
 * order. Add and Override both enqueue the item again as a new entry. Remove does nothing, so an
 * item already enqueued is still handed out. An item that found no free worker is kept in
 * waitingItem and is returned before anything from the queue.
 */
using de.BrileTia.Core.Collection;
using System.Collections.Concurrent;

namespace de.BrileTia.Core.Threading
{
    public sealed class MemoryBackgroundQueue : BackgroundQueue
    {
        public MemoryBackgroundQueue(int workerThreadCount, string queueThreadNamePrefix = null) : base(workerThreadCount, queueThreadNamePrefix)
        {
        }

        protected override void RemoveWorkItemFromStorage(IWorkItem item)
        {
            //nothing to do
        }

        protected override void SaveWorkItemToStorage(IWorkItem item)
        {
            this.items.Enqueue(item);
        }

        /// <summary>
        /// Keeps an item that found no free worker; it is handed out first again.
        /// </summary>
        protected override void OnNoWorkerAvailable(IWorkItem work)
        {
            this.waitingItem = work;
        }

        /// <summary>
        /// Clears waitingItem before handing it out, so it is returned only once. This method and
        /// OnNoWorkerAvailable both run only on the coordinator thread.
        /// </summary>
        protected override bool TryGetNextWorkItem(out IWorkItem item)
        {
            item = this.waitingItem;
            this.waitingItem = null;
            return item != null || this.items.TryDequeue(out item);
        }

        protected override void UpdateWorkItemInStorage(IWorkItem item)
        {
            this.items.Enqueue(item);
        }

        private readonly ConcurrentQueue<IWorkItem> items = new ConcurrentQueue<IWorkItem>();
        private IWorkItem waitingItem;
    }
    
}
