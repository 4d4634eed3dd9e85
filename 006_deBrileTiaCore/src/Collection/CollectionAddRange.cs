using System.Collections.Generic;

namespace de.BrileTia.Core.Collection
{
    /// <summary>
    /// Represents a Collection with support for AddRange function
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CollectionAddRange<T> : System.Collections.ObjectModel.Collection<T>
    {
        public CollectionAddRange()
        {
        }

        /// <summary>
        /// A null array is ignored, unlike AddRange, which throws on null when it enumerates.
        /// </summary>
        public CollectionAddRange(params T[] items)
        {
            if (items != null)
            {
                AddRange(items);
            }
        }

        public CollectionAddRange(IEnumerable<T> items)
        {
            if (items != null)
            {
                AddRange(items);
            }
        }

        /// <summary>
        /// Add the elements to the collection
        /// </summary>
        /// <param name="items">Items to add</param>
        public void AddRange(IEnumerable<T> items)
        {
            // Goes through Add one item at a time, so a derived class that overrides InsertItem
            // sees every item.
            foreach (T item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Add the elements to the collection
        /// </summary>
        /// <param name="items">Items to add</param>
        public void AddRange(params T[] items) => AddRange((IEnumerable<T>)items);
    }
}
