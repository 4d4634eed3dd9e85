/*
 * List editor for shipping methods. It requires "editShippingSpecies" and takes its title from
 * that resource key.
 */
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.UI;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    [Permissions.Permission("editShippingSpecies")]
    class VersandartenBearbeiten : de.BrileTia.Metro.Dialogs.ListBearbeitenDialog
    {
        public VersandartenBearbeiten() : base(AppEx.CurrentAppEx.FindString("editShippingSpecies"), WindowStartupLocation.CenterOwner, true)
        {
        }

        /// <summary>
        /// A new Infos instance is returned on every read.
        /// </summary>
        public override Metro.Dialogs.ListBearbeitenInfos ErstellenBearbeitenInfos => new AuswahlInfos.VersandartenAuswahlErstellenBearbeitenInfos();
    }
}
