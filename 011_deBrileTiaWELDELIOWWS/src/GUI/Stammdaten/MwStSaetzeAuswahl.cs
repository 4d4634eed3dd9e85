/*
 * Selection dialog for VAT rates, titled with the localized "vatRates" string. It reuses the
 * create-and-edit info that the VAT rate editing also relies on.
 */
using de.BrileTia.Core;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;

class MwStSaetzeAuswahl : AuswahlDialog<MwStSatz>
{
    public MwStSaetzeAuswahl() : base(AppEx.CurrentAppEx.FindString("vatRates"))
    {
        AuswahlInfos = new MwStSaetzeAuswahlErstellenBearbeitenInfos();
    }

    /// <summary>
    /// Assigned once in the constructor.
    /// </summary>
    public override de.BrileTia.Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }
}
