using System;
using System.Diagnostics;

namespace de.BrileTia.Metro.Dialogs.Printing
{
    /// <summary>
    /// Trace listener that hands every text it gets to WriteEvent, so a window can show binding
    /// errors. The event may be raised on any thread.
    /// </summary>
    public class EventTraceListener : TraceListener
    {
        public event EventHandler<string> WriteEvent;

        public override void Write(string message)
        {
            this.WriteEvent?.Invoke(this, message);
        }

        public override void WriteLine(string message)
        {
            this.Write(message + Environment.NewLine);
        }
    }
}
