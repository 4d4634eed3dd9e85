/*
 * An observable list of GesamtkostenMwSt items that adds no members of its own, so bound views are
 * notified when items are added or removed.
 */
using System.Collections.ObjectModel;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Debugging.Controls
{
    class WeldelioPrintPositionPresentersGesamtkostenMwStCollection : ObservableCollection<GesamtkostenMwSt>
    {
    }
}
