using System;
using System.Collections;
using System.Collections.Generic;

namespace de.BrileTia.Core.Collection
{
    /// <summary>
    /// Represents a Enumerator for int values
    /// This enumerator is useful to avoid the allocation of 4 + 4 * count for a new int[]
    /// </summary>
    public sealed class IntEnumerator : IEnumerator<int>, IDisposable
    {
        readonly IntEnumerable enumerable;

        internal IntEnumerator(IntEnumerable enumerable)
        {
            this.enumerable = enumerable;
            Reset();
        }

        public int Current => _Current;

        object IEnumerator.Current => Current;

        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            // Checked before the increment, so _Current never goes past End, even when End is
            // int.MaxValue.
            if (_Current >= enumerable.End)
            {
                return false;
            }

            _Current++;
            return true;
        }

        /// <summary>
        /// Start - 1 overflows when Start is int.MinValue, and the first MoveNext then stops at
        /// once.
        /// </summary>
        public void Reset() => _Current = enumerable.Start - 1;

        int _Current;
    }
}
