using de.BrileTia.Core;
using de.BrileTia.Core.Reflection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    /// <summary>
    /// Lets the user pick one of the types that derive from T (e.g. a transformation); each needs a
    /// type info attribute and a parameterless constructor.
    /// </summary>
    public class TypeSelectionDialog<T> : IEnumerableAuswahlDialog<TypeSelectionDialog<T>.Item, Type> where T : class
    {
        /// <param name="resolveSubTypes">False offers only the direct subtypes of T.</param>
        public TypeSelectionDialog(string title, bool multiSelect = false, WindowStartupLocation startupLocation = WindowStartupLocation.CenterOwner, bool saveWindowStates = true, bool resolveSubTypes = true)
            : base(GetItems(resolveSubTypes), title, multiSelect, startupLocation, saveWindowStates)
        {
        }

        /// <summary>
        /// The selected value is the item's Type, not the item.
        /// </summary>
        protected override string SelectedValuePath => nameof(Item.Type);

        /// <summary>
        /// Case-insensitive substring match on name or description; a null name or description
        /// never matches.
        /// </summary>
        protected override bool Filter(Item item, string searchText)
            => item.Name?.IndexOf(searchText, StringComparison.InvariantCultureIgnoreCase) >= 0 || item.Description?.IndexOf(searchText, StringComparison.InvariantCultureIgnoreCase) >= 0;

        protected override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
        {
            return new[]
            {
                new AuswahlBaseColumnInfo(StringResourceLoader.Instance.FindString("name"), nameof(Item.Name)),
                new AuswahlBaseColumnInfo(StringResourceLoader.Instance.FindString("description"), nameof(Item.Description))
            };
        }

        private static List<Item> GetItems(bool resolveSubTypes)
        {
            List<Item> items = new List<Item>();
            AppDomain.CurrentDomain.EnumerateAllTypes((assembly, type) =>
            {
                // With resolveSubTypes T itself and subtypes at any depth qualify; without it only
                // types whose base type is exactly T.
                if ((resolveSubTypes ? typeof(T).IsAssignableFrom(type) : type.BaseType == typeof(T)) && type.CanBeConstructedWithoutParameters())
                {
                    // Types without type info are skipped instead of failing the list.
                    ITypeInfo info = TypeInfoAttribute.GetInfo(type, ErrorHandling.Null);
                    if (info != null)
                        items.Add(new Item(info));
                }
                return true;
            }, ErrorHandling.LoggingOnly);
            // Sorted by name for display.
            return items.OrderBy(i => i.Name).ToList();
        }

        /// <summary>
        /// One offered type.
        /// </summary>
        public sealed class Item : ITypeInfo
        {
            internal Item(ITypeInfo info)
            {
                Name = info.Name;
                Description = info.Description;
                Type = info.Type;
            }

            public string Description { get; }
            public string Name { get; }
            public Type Type { get; }

            /// <summary>
            /// Relies on the parameterless constructor checked in GetItems.
            /// </summary>
            public T CreateInstance() => Type.CreateInstance<T>();
        }
    }
}
