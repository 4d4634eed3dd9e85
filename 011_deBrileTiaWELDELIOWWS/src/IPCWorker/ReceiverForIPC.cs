/*
 * Receiving end of IPC: handlers get only the receiver, so they read Message and Identifier from
 * it.
 */
namespace de.BrileTia.WELDELIO.WWS.IPCWorker
{
    public delegate void ReceivedDataEventHandler(IReceiverForIPC sender);
    public interface IReceiverForIPC
    {
        string Message { get; }
        string Identifier { get; }

        event ReceivedDataEventHandler ReceivedData;
    }
}
