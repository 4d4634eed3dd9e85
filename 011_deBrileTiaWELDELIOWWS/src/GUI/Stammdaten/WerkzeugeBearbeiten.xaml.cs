/*
 * Dialog for editing the tool list, guarded by the "editTools" permission and centred on its
 * owner; it builds a new instance of the tool selection's infos class on each read.
 */
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    [Permission("editTools")]
    internal class WerkzeugeBearbeiten : ListBearbeitenDialog
    {
        public WerkzeugeBearbeiten()
            : base(AppEx.CurrentAppEx.FindString("editTools"), WindowStartupLocation.CenterOwner)
        {
        }

        public override ListBearbeitenInfos ErstellenBearbeitenInfos => new AuswahlInfos.WerkzeugeAuswahlErstellenBearbeitenInfos();
    }
}
