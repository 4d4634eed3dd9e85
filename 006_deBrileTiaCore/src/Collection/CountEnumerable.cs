/*
 * Wraps a sequence so that enumerating it yields each element paired with its zero-based position,
 * handing each caller a new CountEnumerator over a fresh inner enumerator.
 */
using System.Collections;
using System.Collections.Generic;

namespace de.BrileTia.Core.Collection
{
    public class CountEnumerable<T> : IEnumerable<KeyValuePair<int, T>>
    {
        public CountEnumerable(IEnumerable<T> enumerable) { Enumerable = enumerable; }

        public IEnumerable<T> Enumerable { get; }

        public IEnumerator<KeyValuePair<int, T>> GetEnumerator() => new CountEnumerator<T>(Enumerable.GetEnumerator());

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
