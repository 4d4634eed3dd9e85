/*
 * List edit dialog for cost centres, titled with the localized "editCostCentre" string.
 */
using de.BrileTia.Data;
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;

class KostenstellenBearbeiten : ListBearbeitenDialog
{
    public KostenstellenBearbeiten() : base(AppEx.AppFindString("editCostCentre"))
	{
        
	}

    /// <summary>
    /// Each read returns a new info object.
    /// </summary>
    public override ListBearbeitenInfos ErstellenBearbeitenInfos => new KostenstelleAuswahlErstellenBearbeitenInfos();
}
