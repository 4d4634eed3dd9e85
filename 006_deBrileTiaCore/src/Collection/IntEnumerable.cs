using System.Collections;
using System.Collections.Generic;

namespace de.BrileTia.Core.Collection
{
    /// <summary>
    /// Represents a Enumerable for int values
    /// This enumerable is useful to avoid the allocation of 4 + 4 * count for a new int[]
    /// </summary>
    public sealed class IntEnumerable : IEnumerable<int>
    {
        /// <summary>
        /// The range is inclusive at both ends; (2, 4) yields 2, 3 and 4. If end is less than
        /// start, it yields nothing.
        /// </summary>
        public IntEnumerable(int start, int end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// Yields 0 through end inclusive, which is end + 1 values, not end.
        /// </summary>
        public IntEnumerable(int end) : this(0, end)
        {
        }

        public int End { get; }

        public int Start { get; }

        /// <summary>
        /// Returns the concrete class so foreach can call it directly without going through the
        /// interface.
        /// </summary>
        public IntEnumerator GetEnumerator() => new IntEnumerator(this);

        IEnumerator<int> IEnumerable<int>.GetEnumerator() => GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
