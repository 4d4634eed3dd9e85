/*
 * Sets IncludeInPrint on each item of a sequence to the same value, in place; an empty sequence
 * changes nothing.
 */
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public static class IncludeInPrintHelper
    {
        public static void SetIncludeInPrint(this IEnumerable<IIncludeInPrint> items, bool value)
        {
            foreach (var item in items)
            {
                item.IncludeInPrint = value;
            }
        }
    }
}
