/*
 * List editor for units of measure. It requires "editUnitTypes" and takes its title from that
 * resource key.
 */
using System.Windows;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{

    [Permissions.Permission("editUnitTypes")]
    class MengeneinheitenBearbeiten : de.BrileTia.Metro.Dialogs.ListBearbeitenDialog
    {
        public MengeneinheitenBearbeiten() : base(AppEx.CurrentAppEx.FindString("editUnitTypes"), WindowStartupLocation.CenterOwner, true)
        {
        }

        /// <summary>
        /// A new Infos instance is returned on every read.
        /// </summary>
        public override Metro.Dialogs.ListBearbeitenInfos ErstellenBearbeitenInfos => new AuswahlInfos.MengeneinheitAuswahlErstellenBearbeitenInfos();
    }
}
