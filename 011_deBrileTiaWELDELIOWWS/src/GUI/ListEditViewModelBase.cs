/*
 * Fixes the generic list editing base to the ItemEditResult types, so derived list view models
 * only have to supply the item and selected value types.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.Metro.Dialogs.ImportExport;
using MahApps.Metro.IconPacks;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    abstract class ListEditViewModelBase<T, TSelectedValue> : ListEditViewModelBase<T, TSelectedValue, ItemEditResult, ItemEditResult<T>, ItemEditResultWithItemCollection<T>> where T : MappableWWSObject, new()
    {
    }
}
