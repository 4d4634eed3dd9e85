using System.Collections.Generic;

namespace de.BrileTia.Core
{
    public static class ICollectionExtensions
    {
        /// <summary>
        /// Adds the items one by one through Add, in their order.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
