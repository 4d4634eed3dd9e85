/*
 * Lists cost centres sorted by ID ascending and edits them through one dialog. That dialog creates
 * an entry when built without an argument and edits the given item otherwise. For tests, the dummy
 * item gets a fixed designation and ID 1.
 */
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.WELDELIO.WWS.Printing;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using MahApps.Metro.IconPacks;
using System.Windows;


namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    internal class KostenstelleListEditViewModel : ListEditViewModelBase<Kostenstelle, long>
    {

        public override void InitForTesting()
        {
            base.InitForTesting();
            // Set after the base call, so these values are what the test setup leaves on
            // DummyItem.
            DummyItem.Bezeichnung = "DUMMY";
            DummyItem.ID = 1;
        }
        protected override ItemEditResultWithItemCollection<Kostenstelle> CreateNew()
        {
            var dlg = new KostenstelleErstellenBearbeiten();
            var result = dlg.ShowDialog();
            return result.HasValue && result.Value ? dlg.Kostenstelle : null;
        }

        protected override IOrderByBuilder GetDefaultOrderBy()
        {
            return OrderBy.FromMappableObject<Kostenstelle>(nameof(Kostenstelle.ID), SortDirection.Ascending, true);
        }

        protected override ItemEditResult UpdateSelectedItem(ref Kostenstelle item)
        {
            var dlg = new KostenstelleErstellenBearbeiten(item);
            // The nullable dialog result is returned as is and converted to ItemEditResult, while
            // the other list models first reduce it to a plain bool.
            return dlg.ShowDialog();
        }
    }
}
