/*
 * List editor for quality controls. It requires the "editQualityControls" permission and takes its
 * title from that key; it shares its Infos class with GuetepruefungAuswahl.
 */
using de.BrileTia.WELDELIO.WWS.Permissions;
using System.Windows;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    [Permissions.Permission("editQualityControls")]
    class GuetepruefungenBearbeiten : de.BrileTia.Metro.Dialogs.ListBearbeitenDialog
    {
        public GuetepruefungenBearbeiten() : base(AppEx.CurrentAppEx.FindString("editQualityControls"), WindowStartupLocation.CenterOwner, true)
        {
        }

        /// <summary>
        /// Expression-bodied, so every read returns a new Infos instance.
        /// </summary>
        public override Metro.Dialogs.ListBearbeitenInfos ErstellenBearbeitenInfos => new AuswahlInfos.GuetepruefungAuswahlErstellenBearbeitenInfos();
    }


}
