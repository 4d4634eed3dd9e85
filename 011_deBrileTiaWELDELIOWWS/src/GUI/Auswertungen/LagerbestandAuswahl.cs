using System.Collections.Generic;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.AuswahlInfo;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen
{
    /// <summary>
    /// Selection of several stock rows; the articles with the given IDs are left out.
    /// </summary>
    class LagerbestandAuswahl : AuswahlDialog<ArtikelLagerbestand>
    {
        public override de.BrileTia.Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }

        public LagerbestandAuswahl(IEnumerable<long> blacklist) : base(AppEx.CurrentAppEx.FindString("stock"), true)
        {
            AuswahlInfos = new LagerbestandAuswahlInfo(blacklist);
        }
    }
}
