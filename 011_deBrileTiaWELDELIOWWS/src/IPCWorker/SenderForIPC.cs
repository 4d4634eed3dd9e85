/*
 * Sending end of IPC: Initialize takes an identifier, Send a message, and replies arrive through
 * ReceivedAnswer with their text.
 */
namespace de.BrileTia.WELDELIO.WWS.IPCWorker
{
    public delegate void ReceivedAnswerEventHandler(ISenderForIPC sender, string message);
    public interface ISenderForIPC
    {
        void Initialize(string identifier);
        void Send(string message);

        event ReceivedAnswerEventHandler ReceivedAnswer;
    }
}
