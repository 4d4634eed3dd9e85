/*
 * Manages countries keyed by their abbreviation string instead of a numeric ID, sorted by that
 * abbreviation. Adding is offered only with the country editing permission. The add placeholder
 * puts the localized "new" and "add new item" texts into abbreviation and name. The edit dialog
 * receives the item by reference.
 */
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using MahApps.Metro.IconPacks;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    internal class LandListEditViewModel : ListEditViewModelBase<Land, string>
    {
        protected override bool CreateNewEntryItemAddIsAllowed => de.BrileTia.WELDELIO.WWS.Permissions.PermissionManager.Current.UserHasPermission(typeof(LaendernBearbeiten), "editCountries");

        protected override Land CreateDummyItem()
        {
            // Fixed sample values; no base dummy is used here.
            return new Land { Kuerzel = "TL", Name = "Testland" };
        }


        protected override ItemEditResultWithItemCollection<Land> CreateNew()
        {
            var dlg = new LandBearbeiten();
            var result = dlg.ShowDialog();
            return result.HasValue && result.Value ? dlg.Land : null;
        }

        protected override Land GetAddCreateNewEntryEntryItem()
        {
            return new Land
            {
                Kuerzel = AppEx.CurrentAppEx.FindString("newAllUpperCase"),
                Name = AppEx.CurrentAppEx.FindString("comboboxAddNewItem"),
                 
            };
        }

        protected override IOrderByBuilder GetDefaultOrderBy()
        {
            // Sorts by the plain column name instead of the mapped-field form the other lists use.
            return new OrderBy(nameof(Land.Kuerzel), SortDirection.Ascending);
        }

        protected override ItemEditResult UpdateSelectedItem(ref Land item)
        {
            // Passed by ref, so the dialog's constructor may assign a different Land to the
            // caller's variable, not just change its fields.
            var dlg = new LandBearbeiten(ref item);
            var result = dlg.ShowDialog();
            return result.HasValue && result.Value;
        }
    }
}
