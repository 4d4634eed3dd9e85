using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace de.BrileTia.Core
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// A copy of the items as a read-only collection.
        /// </summary>
        public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> items) => items.ToList().AsReadOnly();

        /// <summary>
        /// True for null or for a sequence without items.
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> items) => items == null || !items.Any();
    }
}
