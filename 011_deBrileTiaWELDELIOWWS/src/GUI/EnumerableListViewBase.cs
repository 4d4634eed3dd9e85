/*
 * Narrows the searchable list base to IMappableWWSObject items and hands the given sequence
 * straight to the base constructor.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    internal class EnumerableListViewBase<T, TValue> : EnumerableSearchableItemsList<T, TValue> where T : IMappableWWSObject
    {
        public EnumerableListViewBase(IEnumerable<T> list) : base(list)
        {
        }
    }
}
