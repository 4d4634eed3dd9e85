using System.Diagnostics;

namespace de.BrileTia.UI.Dialogs
{
    /// <summary>
    /// Trace output of the dialogs (source name "DialogBase").
    /// </summary>
    public static class DialogBaseTrace
    {
        public static readonly TraceSource TraceSource = new TraceSource("DialogBase");
    }
}
