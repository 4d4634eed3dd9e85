/*
 * List edit dialog for company info, titled "editCompanyInfo" and guarded by the permission of the
 * same key.
 */
using de.BrileTia.Data;
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;

[Permission("editCompanyInfo")]
class FirmeninfosBearbeiten : ListBearbeitenDialog
{
    public FirmeninfosBearbeiten() : base(AppEx.CurrentAppEx.FindString("editCompanyInfo"))
	{
        
	}

    /// <summary>
    /// Each read creates a fresh info object rather than reusing one.
    /// </summary>
    public override ListBearbeitenInfos ErstellenBearbeitenInfos => new FirmenInfoAuswahlErstellenBearbeitenInfos();
}
