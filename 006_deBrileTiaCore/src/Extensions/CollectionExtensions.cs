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

        /// <summary>
        /// The first item that matches, or default.
        /// </summary>
        public static T FindItem<T>(this IEnumerable<T> items, System.Func<T, bool> predicate) => items.FirstOrDefault(predicate);

        /// <summary>
        /// All items that match, as a new list.
        /// </summary>
        public static List<T> FindItems<T>(this IEnumerable<T> items, System.Func<T, bool> predicate) => items.Where(predicate).ToList();

        public static bool Contains<T>(this IEnumerable<T> items, System.Func<T, bool> predicate) => items.Any(predicate);

        /// <summary>
        /// The items by key. A second item with the same key throws with
        /// <see cref="ErrorHandling.Throw"/>; otherwise the later item replaces the earlier one.
        /// </summary>
        public static Dictionary<TKey, T> ToLookup<T, TKey>(this IEnumerable<T> items, System.Func<T, TKey> key, ErrorHandling onDuplicate)
        {
            var lookup = new Dictionary<TKey, T>();
            foreach (var item in items)
            {
                if (onDuplicate == ErrorHandling.Throw)
                    lookup.Add(key(item), item);
                else
                    lookup[key(item)] = item;
            }
            return lookup;
        }
    }
}
