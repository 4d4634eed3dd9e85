/*
 * List editor for countries. It requires "editCountries" and takes its title from that resource
 * key.
 */
using de.BrileTia.WELDELIO.WWS.Permissions;
using System.Windows;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    [Permissions.Permission("editCountries")]
    class LaendernBearbeiten: de.BrileTia.Metro.Dialogs.ListBearbeitenDialog
    {
        public LaendernBearbeiten() : base(AppEx.CurrentAppEx.FindString("editCountries"), WindowStartupLocation.CenterOwner, true)
        {
        }

        /// <summary>
        /// A new Infos instance is returned on every read.
        /// </summary>
        public override Metro.Dialogs.ListBearbeitenInfos ErstellenBearbeitenInfos => new AuswahlInfos.LaendernInfoAuswahlErstellenBearbeitenInfos();
    }
}
