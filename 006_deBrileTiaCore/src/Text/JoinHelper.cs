/*
 * Calls writeValue for each element in order and calls writeSeperator only between neighbours. So
 * n elements produce n - 1 separators, and an empty sequence writes nothing.
 */
using System;
using System.Collections.Generic;

namespace de.BrileTia.Core.Text
{
    public static class JoinHelper
    {
        public static void Join<T>(this IEnumerable<T> list, Action writeSeperator, Action<T> writeValue)
        {
            using (var e = list.GetEnumerator())
            {
                if (!e.MoveNext())
                {
                    return;
                }

                writeValue(e.Current);
                while (e.MoveNext())
                {
                    writeSeperator();
                    writeValue(e.Current);
                }
            }
        }
    }
}
