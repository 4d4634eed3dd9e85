/*
 * Declares a generic class with no members of its own.
 */
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    internal class EnumerableSearchableItemsList<T>
    {
    }
}
