/*
 * Lists company records for editing, sorted by name, with one create/edit dialog for both new and
 * selected entries. The base query is widened with a left join to the surcharge table, so each row
 * also carries that surcharge's designation as ZuschlagName. Creating returns the dialog's Info
 * only on confirmation, and editing reports the dialog's outcome as a plain bool.
 */
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using MahApps.Metro.IconPacks;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    internal class FirmeninfoListEditViewModel : ListEditViewModelBase<FirmenInfo, long>
    {
        protected override bool InsertUsesAutoIncrementKey => true;

        protected override ItemEditResultWithItemCollection<FirmenInfo> CreateNew()
        {
            var dlg = new FirmeninfoErstellenBearbeiten();
            var result = dlg.ShowDialog();
            // A cancelled or closed dialog gives false or null, so null is returned and nothing is
            // added.
            return result.HasValue && result.Value ? dlg.Info : null;
        }

        protected override Data.SQL.Builder.SelectBuilder GetBaseSelectCommand()
        {
            var select = base.GetBaseSelectCommand();

            FieldCollection fields = new FieldCollection();
            fields.Add(select.Fields);
            // Keeps every base field and appends the surcharge designation, mapped onto
            // FirmenInfo.ZuschlagName.
            fields.Add(Field.FromMappableObject<Kalkulationszuschlag, FirmenInfo>(nameof(Kalkulationszuschlag.Bezeichnung), nameof(FirmenInfo.ZuschlagName) ));

            select.Fields = fields;

            // A left join keeps companies with no matching surcharge; for them the joined
            // designation is NULL in the result.
            select.From = new JoinBuilder()
            {
                Left = select.From,
                Join = (Join.Left),
                Right = TableName.FromMappableObject<Kalkulationszuschlag>(),
                On = FieldComparer.FromMappableRelation<Kalkulationszuschlag, FirmenInfo>()
            };

            return select;
        }

        protected override Data.SQL.Builder.IOrderByBuilder GetDefaultOrderBy()
        {
            return OrderBy.FromMappableObject<FirmenInfo>(nameof(FirmenInfo.Name), SortDirection.Ascending, true); 
        }

        protected override ItemEditResult UpdateSelectedItem(ref FirmenInfo item)
        {
            var dlg = new FirmeninfoErstellenBearbeiten(item);
            var result = dlg.ShowDialog();
            return result.HasValue && result.Value;
        }
    }
}
