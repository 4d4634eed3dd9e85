/*
 * List editor for VAT rates. It requires "editVatRates" and takes its title from that resource
 * key.
 */
using System.Windows;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    [Permissions.Permission("editVatRates")]
    class MwStSaetzeBearbeiten : de.BrileTia.Metro.Dialogs.ListBearbeitenDialog
    {

        public MwStSaetzeBearbeiten(): base(AppEx.CurrentAppEx.FindString("editVatRates"), WindowStartupLocation.CenterOwner, true)
        {

        }

        /// <summary>
        /// A new Infos instance is returned on every read.
        /// </summary>
        public override Metro.Dialogs.ListBearbeitenInfos ErstellenBearbeitenInfos => new AuswahlInfos.MwStSaetzeAuswahlErstellenBearbeitenInfos();

    }
}
