/*
 * Keeps one checkable entry per value of enum T and turns the checked values into an OR-combined
 * SQL where filter and a header text. Each Item holds a reference to its filter. Setting IsChecked
 * raises a change notification, rebuilds the header and then invokes the callback passed to the
 * constructor, in that order. The header lists the descriptions of the checked values, or shows a
 * localized no-selection string when none is checked.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class MultiSelectEnumFilter<T> : NotifyBase, IEnumerable<MultiSelectEnumFilter<T>.Item> where T : Enum
    {
        private readonly Action onChangeCallback;
        private string _Header;


        public MultiSelectEnumFilter(Action onChangeCallback)
        {
            this.onChangeCallback = onChangeCallback;
            var items = new List<Item>();

            // Items are created in the order Enum.GetValues returns, which is sorted by the
            // underlying values, so the header lists values in that order too.
            foreach (var value in Enum.GetValues(typeof(T)).Cast<T>())
            {
                items.Add(new Item(value, this));
            }
            Items = items.ToArray();
            // Computed once here because no item is checked yet. Without this call, Header would
            // stay null until the first change.
            UpdateHeader();
        }

        public class Item : NotifyBase
        {
            private bool _IsChecked;
            private MultiSelectEnumFilter<T> parent;

            public Item(T value, MultiSelectEnumFilter<T> parent)
            {
                Value = value;
                this.parent = parent;
            }

            public bool IsChecked
            {
                get => _IsChecked;
                // The old value is not compared, so assigning the same value still notifies,
                // rebuilds the header and calls the callback.
                set
                {
                    _IsChecked = value;
                    RaisePropertyChanged();

                    parent.OnChange();
                }
            }

            public T Value { get; }
        }

        private void OnChange()
        {
            UpdateHeader();
            this.onChangeCallback();
        }

        private void UpdateHeader()
        {
            var checkedItems = new StringBuilder();
            var selectedValues = Items.Where(i => i.IsChecked);
            // Descriptions are joined by a bar and a non-breaking space. For example, checked
            // values described as Open and Closed give "Open |" followed by a non-breaking space
            // and "Closed".
            checkedItems.Join(" |\u00A0", selectedValues, i => i.Value.GetDescription());

            if (checkedItems.Length == 0)
            {
                _Header = AppEx.AppFindString("noSelection");
            }
            else
            {
                _Header = checkedItems.ToString();
            }

            RaisePropertyChanged(nameof(Header));
        }


        public string Header => _Header;

        public IEnumerable<Item> Items { get; }


        /// <summary>
        /// Enumerating the filter enumerates Items, so the filter object itself can be bound as a
        /// list of checkboxes.
        /// </summary>
        public IEnumerator<Item> GetEnumerator() => Items.GetEnumerator();

        /// <summary>
        /// Create a where filter
        /// </summary>
        /// <remarks>
        /// The field name has to be status
        /// </remarks>
        public IWhereBuilder GetWhereFilter<M>() where M : MappableObject, IHaveStatus<T>
            => GetWhereFilter<M>(nameof(IHaveStatus<T>.Status));


        /// <summary>
        /// Create a where filter
        /// </summary>
        public IWhereBuilder GetWhereFilter<M>(string propertyName) where M : MappableObject
        {
            // Each checked item adds one equality comparison on the given property. Because they
            // are combined with OR, a record matches if its value equals any checked value.
            var result = new OrWhere();
            foreach (var item in Items)
            {
                if (item.IsChecked)
                {
                    result.Add(FieldValueComparer.FromMappableObject<M>(propertyName, Operator.Equal, item.Value));
                }
            }

            // With nothing checked, null is returned instead of an empty OR group, so the caller
            // gets no filter at all rather than one that matches nothing.
            if (result.Count == 0)
            {
                return null;
            }

            return result;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
