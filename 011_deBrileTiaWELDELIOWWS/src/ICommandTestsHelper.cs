/*
 * Builds lists of named query builders. Add appends one key/query pair, and AddChild appends each
 * testing command of a list view model with its key prefixed. Both change and return the given
 * sequence in place when it already is a List, and otherwise copy it into a new list first, so
 * calls can be chained.
 */
using System;
using System.Collections.Generic;

using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS
{
    static class ICommandTestsHelper
    {
        public static List<KeyValuePair<string, IQueryBuilder>> Add(this IEnumerable<KeyValuePair<string, IQueryBuilder>> list, string key, IQueryBuilder query)
        {
            var listT = list as List<KeyValuePair<string, IQueryBuilder>>;

            if (listT == null)
                listT = new List<KeyValuePair<string, IQueryBuilder>>(list);

            listT.Add(new KeyValuePair<string, IQueryBuilder>(key, query));

            return listT;
        }

        /// <summary>
        /// The func is called right away, once, so its query is built at this point.
        /// </summary>
        public static List<KeyValuePair<string, IQueryBuilder>> Add(this IEnumerable<KeyValuePair<string, IQueryBuilder>> list, string key, Func<IQueryBuilder> func) => list.Add(key, func());


        public static List<KeyValuePair<string, IQueryBuilder>> AddChild<T, TSelected>(this IEnumerable<KeyValuePair<string, IQueryBuilder>> list, string prefix, ListViewModelBase<T, TSelected> lvm) where T : IMappableWWSObject, new()
        {
            // The exception message names the prefix, which shows which view model was missing.
            if (lvm == null)
                throw new ArgumentNullException(nameof(lvm), $"'{prefix}' is null!");

            var listT = list as List<KeyValuePair<string, IQueryBuilder>>;

            if (listT == null)
                listT = new List<KeyValuePair<string, IQueryBuilder>>(list);

            foreach (var item in lvm.GetCommandsForTesting())
                listT.Add(new KeyValuePair<string, IQueryBuilder>(prefix + item.Key, item.Value));

            return listT;
        }

    }
}
