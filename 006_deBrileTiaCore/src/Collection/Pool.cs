using System.Collections.Concurrent;
using System.Diagnostics;

namespace de.BrileTia.Core.Collection
{
    /// <summary>
    /// Provides internal functions
    /// </summary>
    public abstract class Pool
    {
        /// <summary>
        /// Can be used to Trace internal functions
        /// </summary>
        public static TraceSource TraceSource { get; } = new TraceSource("Pool");

        /// <summary>
        /// The internal constructor means only this assembly can derive from Pool.
        /// </summary>
        internal Pool() { }
    }
}
