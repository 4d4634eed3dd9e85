/*
 * List editor for calculation surcharges. It requires "editCalculations" and gets its title
 * through AppEx.AppFindString, not CurrentAppEx.FindString.
 */
using System.Windows;
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    [Permissions.Permission("editCalculations")]
    class KalkulationszuschlaegeBearbeiten: ListBearbeitenDialog
    {
        public KalkulationszuschlaegeBearbeiten() : base(AppEx.AppFindString("editCalculations"), WindowStartupLocation.CenterOwner, true)
        {
        }

        /// <summary>
        /// Created without a calculation argument and built anew on each read.
        /// </summary>
        public override ListBearbeitenInfos ErstellenBearbeitenInfos => new KalkulationszuschlagErstellenBearbeitenInfos();
    }
}
