using MahApps.Metro.IconPacks;

using de.BrileTia.Core.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Quote pick dialog titled by the "offerSelection" string.
    /// </summary>
    class AngebotAuswahl : AuswahlDialog<Angebot>
    {
        /// <summary>
        /// Each dialog instance builds its own AuswahlInfos.
        /// </summary>
        public override de.BrileTia.Metro.Dialogs.AuswahlInfos AuswahlInfos { get; } = new AuswahlInfos.AngebotAuswahlInfos();

        public AngebotAuswahl() : base(AppEx.CurrentAppEx.FindString("offerSelection"))
        {
        }
    }
}
