/*
 * Selection dialog for company info records, titled with the localized "companyInfo" string. Its
 * list behaviour comes from the shared create-and-edit info for company info.
 */
using System.Windows.Controls;

using de.BrileTia.Core;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.GUI.Controls;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;

class FirmeninfoAuswahl : AuswahlDialog<FirmenInfo>
{
    public FirmeninfoAuswahl() : base(AppEx.CurrentAppEx.FindString("companyInfo"))
    {
        AuswahlInfos = new FirmenInfoAuswahlErstellenBearbeitenInfos();
    }

    /// <summary>
    /// Assigned once in the constructor and kept for the dialog's lifetime.
    /// </summary>
    public override de.BrileTia.Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }
}
