using System;

namespace de.BrileTia.Core.Diagnostics
{
    /// <summary>
    /// One traced argument; it is turned into text only when the trace is written.
    /// </summary>
    internal sealed class EnterExitTraceArgument<T> : IEnterExitTraceArgument
    {
        public EnterExitTraceArgument(T value)
        {
            this.Value = value;
        }

        public T Value { get; }

        object IValueReadOnly.Value => this.Value;

        public Type Type => typeof(T);

        public override string ToString() => this.Value?.ToString() ?? "null";
    }
}
