/*
 * Manages units of measure, each holding only a designation, sorted by that designation and
 * filtered by the search text. Creating and editing both use a single-line text prompt titled with
 * the localized "unit type" string. Creation builds a fresh unit from the entered text. Editing
 * prefills the prompt and writes the text back into the passed item only on confirmation.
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
    internal class MengeneinheitListEditViewModel : ListEditViewModelBase<Mengeneinheit, long>
    {
        protected override bool CreateNewEntryItemAddIsAllowed => de.BrileTia.WELDELIO.WWS.Permissions.PermissionManager.Current.UserHasPermission(typeof(MengeneinheitenBearbeiten), "editUnitTypes");
        protected override bool InsertUsesAutoIncrementKey => true;

        protected override Mengeneinheit CreateDummyItem()
        {
            return new Mengeneinheit() { Bezeichnung = "Einheit" };
        }

        protected override ItemEditResultWithItemCollection<Mengeneinheit> CreateNew()
        {
            var dlg = new TextEingabe(AppEx.CurrentAppEx.FindString("unitType"), false);
            // Comparing with true treats both false and null (window closed) as cancelled, so null
            // is returned.
            return dlg.ShowDialog() == true ? new Mengeneinheit { Bezeichnung = dlg.Text } : null;
        }

        protected override Mengeneinheit GetAddCreateNewEntryEntryItem()
        {
            return new Mengeneinheit()
            {
                Bezeichnung = AppEx.CurrentAppEx.FindString("comboboxAddNewItem")
            };
        }

        protected override IWhereBuilder GetAdditionalSelectWhere()
        {
            // Blank or whitespace-only search text adds no condition, so the whole list shows;
            // otherwise a LIKE condition on Bezeichnung is built from the search text.
            return string.IsNullOrWhiteSpace(SearchText) ?
                null :
                LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<Mengeneinheit>("Bezeichnung", SearchText);
        }

        protected override IOrderByBuilder GetDefaultOrderBy()
        {
            return OrderBy.FromMappableObject<Mengeneinheit>(nameof(Mengeneinheit.Bezeichnung), SortDirection.Ascending, true);
        }

        protected override ItemEditResult UpdateSelectedItem(ref Mengeneinheit item)
        {
            var dlg = new TextEingabe(AppEx.CurrentAppEx.FindString("unitType"), false) { Text = item.Bezeichnung };
            // On cancel the item keeps its old designation and false is returned, so nothing is
            // saved.
            if (dlg.ShowDialog() != true)
                return false;

            item.Bezeichnung = dlg.Text;
            return true;
        }
    }
}
