/*
 * Internal contract with a single callback for a released background worker handle.
 */
namespace de.BrileTia.Core.Threading
{
    internal interface IBackgroundQueue
    {
        void OnBackgroundWorkerHandleReleased();
    }
}
