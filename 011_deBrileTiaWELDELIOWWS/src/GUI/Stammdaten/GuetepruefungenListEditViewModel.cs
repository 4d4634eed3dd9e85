/*
 * Supplies the list editor for quality-control entries. New and edited items both go through the
 * shared name-and-description dialog, titled with the localized "qualityControl" string, and the
 * list is ordered by Bezeichnung by default.
 */
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    class GuetepruefungenListEditViewModel : ListEditViewModelBase<Guetepruefung, long>
    {
        protected override bool InsertUsesAutoIncrementKey => true;

        protected override ItemEditResultWithItemCollection<Guetepruefung> CreateNew()
        {
            // Returns the collection-carrying result type the base expects. The same localized
            // title is used again in UpdateSelectedItem.
            return BezeichnungBeschreibungErstellenBearbeiten.Create<Guetepruefung>(AppEx.CurrentAppEx.FindString("qualityControl"));
        }

        protected override IOrderByBuilder GetDefaultOrderBy()
        {
            return OrderBy.FromMappableObject<Guetepruefung>(nameof(Guetepruefung.Bezeichnung));
        }

        protected override ItemEditResult UpdateSelectedItem(ref Guetepruefung item)
        {
            return BezeichnungBeschreibungErstellenBearbeiten.Edit(AppEx.CurrentAppEx.FindString("qualityControl"), item);
        }
    }
}
