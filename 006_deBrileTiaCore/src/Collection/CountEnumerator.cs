/*
 * Walks an inner enumerator and pairs each element with a counter that starts at -1 and rises only
 * when the inner MoveNext succeeds, so the first element gets index 0.
 */
using System.Collections;
using System.Collections.Generic;

namespace de.BrileTia.Core.Collection
{
    public class CountEnumerator<T> : IEnumerator<KeyValuePair<int, T>>
    {
        public CountEnumerator(IEnumerator<T> enumerator)
        {
            Enumerator = enumerator;
            CurrentIndex = -1;
        }

        public KeyValuePair<int, T> Current => new KeyValuePair<int, T>(CurrentIndex, Enumerator.Current);

        object IEnumerator.Current => Current;
        public int CurrentIndex { get; private set; }
        public IEnumerator<T> Enumerator { get; }

        public void Dispose() => Enumerator.Dispose();

        public bool MoveNext()
        {
            var ret = Enumerator.MoveNext();
            if (ret)
            {
                // Counting only on success leaves CurrentIndex at the last element's index once
                // the sequence is exhausted, e.g. 2 for three elements.
                CurrentIndex++;
            }

            return ret;
        }

        public void Reset()
        {
            Enumerator.Reset();
            // Rewinding the counter together with the inner enumerator makes indexes restart at 0.
            CurrentIndex = -1;
        }
    }
}
