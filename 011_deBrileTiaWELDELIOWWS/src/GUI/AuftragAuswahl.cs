using MahApps.Metro.IconPacks;

using de.BrileTia.Core.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Order pick dialog titled by the "assignmentSelection" string, with its own AuswahlInfos per
    /// instance.
    /// </summary>
    class AuftragAuswahl : AuswahlDialog<Auftrag>
    {
        public override de.BrileTia.Metro.Dialogs.AuswahlInfos AuswahlInfos { get; } = new AuswahlInfos.AuftragAuswahlInfos();

        public AuftragAuswahl() : base(AppEx.CurrentAppEx.FindString("assignmentSelection"))
        {
        }
    }
}
