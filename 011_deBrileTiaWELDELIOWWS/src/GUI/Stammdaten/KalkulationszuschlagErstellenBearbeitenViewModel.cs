/*
 * Drives the list of calculation surcharges, where adding is offered only to users with the
 * surcharge editing permission. Creating and editing both go through the same surcharge dialog.
 * The add placeholder carries the localized "new" string, and the dummy item gets a fixed
 * designation on top of the base dummy.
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
    internal class KalkulationszuschlagErstellenBearbeitenViewModel : ListEditViewModelBase<Kalkulationszuschlag, long>
    {
        /// <summary>
        /// As an expression-bodied property this is re-evaluated on every read, so the permission
        /// is checked each time the base class asks.
        /// </summary>
        protected override bool CreateNewEntryItemAddIsAllowed => de.BrileTia.WELDELIO.WWS.Permissions.PermissionManager.Current.UserHasPermission(typeof(KalkulationszuschlaegeBearbeiten), "editCalculations");
        protected override bool InsertUsesAutoIncrementKey => true;
        protected override Kalkulationszuschlag CreateDummyItem()
        {
            var result = base.CreateDummyItem();
            result.Bezeichnung = "bezeichnung";
            return result;
        }


        protected override ItemEditResultWithItemCollection<Kalkulationszuschlag> CreateNew()
        {
            var dlg = new KalkulationszuschlagErstellenBearbeiten();
            var result = dlg.ShowDialog();
            // Returns the dialog's surcharge only when the dialog was confirmed; otherwise null.
            return result.HasValue && result.Value ? dlg.Kalkulationszuschlag : null;
        }

        protected override Kalkulationszuschlag GetAddCreateNewEntryEntryItem()
        {
            return MappableWWSObject.GetMessageItem<Kalkulationszuschlag>(AppEx.CurrentAppEx.FindString("newAllUpperCase"));
        }

        protected override ItemEditResult UpdateSelectedItem(ref Kalkulationszuschlag item)
        {
            var dlg = new KalkulationszuschlagErstellenBearbeiten(item);
            // A null dialog result counts as not confirmed.
            return dlg.ShowDialog() ?? false;
        }
    }
}
