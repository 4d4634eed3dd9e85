/*
 * Loads position items through the list-edit base and links each subposition to its main position
 * in memory. The four-type-parameter class sets the loading options and overrides LoadItems. The
 * one-parameter class only fixes the result types to the default item-edit result classes. After
 * linking, the loaded list is returned sorted by SortIndex.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using de.BrileTia.Core;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;

namespace de.BrileTia.WELDELIO.WWS.GUI {
    /// <summary>
    /// Shortcut that binds the three result type parameters to ItemEditResult and its generic and
    /// collection forms.
    /// </summary>
    internal abstract class PositionListEditViewModel<T> : PositionListEditViewModel<T, ItemEditResult, ItemEditResult<T>, ItemEditResultWithItemCollection<T>> where T: PositionBase, new() {
    }

    internal abstract class PositionListEditViewModel<T, TItemEditResult, TItemEditResultWithItem, TItemEditResultWithItemCollection> : ListEditViewModelBase<T, long, TItemEditResult, TItemEditResultWithItem, TItemEditResultWithItemCollection> where T: PositionBase, new() 
                                                                                                                                                where TItemEditResult : IItemEditResult
                                                                                                                                                where TItemEditResultWithItem : IItemEditResult<T>
                                                                                                                                                where TItemEditResultWithItemCollection: ItemEditResultCollection<TItemEditResultWithItem>, new() {
        protected override bool GenerateLimitOnSelect => false;

        protected override bool InsertUsesAutoIncrementKey => true;

        /// <summary>
        /// No default order-by builder is returned; the collection is ordered by SortIndex in
        /// LoadItems instead.
        /// </summary>
        protected override IOrderByBuilder GetDefaultOrderBy() {
            return null;
        }

        protected override ObservableCollection<T> LoadItems(CancellationToken token, out long totalItemsCount) {
            var all = base.LoadItems(token, out totalItemsCount);

            // Keyed by ID with ErrorHandling.Throw, so a duplicate ID fails the load
            // instead of being silently overwritten.
            var lookup = all.ToLookup(i => i.ID, ErrorHandling.Throw);

            // For example, a subposition with ChildOf 7 gets the item with ID 7 as its Parent; if
            // no loaded item has ID 7, Parent is left as it was.
            foreach (T pos in all) {
                if (pos.IsUnterposition) {
                    if (lookup.TryGetValue(pos.ChildOf.Value, out T mainpos)) {
                        pos.Parent = mainpos;
                    }
                }
            }

            // OrderBy is a stable sort, so positions with equal SortIndex keep their loaded order.
            return new ObservableCollection<T>(all.OrderBy(p => p.SortIndex));
        }
    }
}
