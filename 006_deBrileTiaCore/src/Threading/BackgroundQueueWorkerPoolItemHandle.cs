/*
 * A pool handle whose Item is typed as BackgroundQueueWorker, so SetWork can be called on it
 * without a cast.
 */
using de.BrileTia.Core.Collection;

namespace de.BrileTia.Core.Threading
{
    internal class BackgroundQueueWorkerPoolItemHandle : PoolItemHandle<BackgroundQueueWorker>
    {
        public new BackgroundQueueWorker Item => base.Item;

        public BackgroundQueueWorkerPoolItemHandle() : base()
        {
        }
    }
}
