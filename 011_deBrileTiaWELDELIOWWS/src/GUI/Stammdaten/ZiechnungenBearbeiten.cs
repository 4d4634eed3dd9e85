/*
 * Dialog for editing drawings, requiring the editDrawings permission. It passes the localized
 * title, owner-centred placement and a flag to the list dialog base.
 */
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    [Permission("editDrawings")]
    class ZiechnungenBearbeiten : ListBearbeitenDialog
    {
        public ZiechnungenBearbeiten() : base(AppEx.AppFindString("editDrawings"), WindowStartupLocation.CenterOwner, true)
        {

        }


        /// <summary>
        /// Returns a new info object on each read.
        /// </summary>
        public override ListBearbeitenInfos ErstellenBearbeitenInfos => new ZeichnungAuswahlErstellenBearbeitenInfos();
    }
}
