using de.BrileTia.Core.Collection;
using System;
using System.Collections.Generic;

namespace de.BrileTia.Core
{
    public static class SequenceExtensions
    {
        /// <summary>
        /// Pairs each item with its zero-based position.
        /// </summary>
        public static CountEnumerable<T> ToCountEnumerable<T>(this IEnumerable<T> items) => new CountEnumerable<T>(items);

        /// <summary>
        /// False, with the default value, when the index is outside the list.
        /// </summary>
        public static bool TryGet<T>(this IList<T> list, int index, out T item)
        {
            bool found = index >= 0 && index < list.Count;
            item = found ? list[index] : default;
            return found;
        }

        public static bool Contains(this string text, string value, StringComparison comparison) => text.IndexOf(value, comparison) >= 0;

        /// <summary>
        /// The last exception of the InnerException chain (the exception itself when it has none).
        /// </summary>
        public static Exception GetMostInnerException(this Exception ex)
        {
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
            }

            return ex;
        }
    }

    public static class PropertyHelper
    {
        /// <summary>
        /// Returns the field, filling it first from create when it is null.
        /// </summary>
        public static T LazyGetter<T>(ref T field, Func<T> create) where T : class => field ?? (field = create());
    }

    public static class MemberInfoExtension
    {
        /// <summary>
        /// The text of the member's description attribute (e.g. <see cref="LSDescriptionAttribute"/>),
        /// else the member's name.
        /// </summary>
        public static string GetLSDescription(this System.Reflection.MemberInfo member, bool inherit)
            => ((System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(member, typeof(System.ComponentModel.DescriptionAttribute), inherit))?.Description ?? member.Name;
    }
}
