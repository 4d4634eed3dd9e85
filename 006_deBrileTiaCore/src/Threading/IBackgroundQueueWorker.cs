/*
 * Read-only view of a worker: its name, current work item, progress and whether it has work.
 */
namespace de.BrileTia.Core.Threading
{
	public interface IBackgroundQueueWorker
	{
		BackgroundQueueWorkerProgress CurrentProgress { get; }
		bool HasWork { get; }
		string Name { get; }
		IWorkItem WorkItem { get; }
	}
}
