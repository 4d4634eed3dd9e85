/*
 * Selection dialog for Guetepruefung entries. Its title comes from the resource key
 * "qualityControl", and what it lists is set by GuetepruefungAuswahlErstellenBearbeitenInfos, the
 * same class the quality-control list editor uses.
 */
using de.BrileTia.Core;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    class GuetepruefungAuswahl : AuswahlDialog<Guetepruefung>
    {
        public GuetepruefungAuswahl() : base(AppEx.CurrentAppEx.FindString("qualityControl"), false, WindowStartupLocation.CenterOwner, true)
        {
            AuswahlInfos = new AuswahlInfos.GuetepruefungAuswahlErstellenBearbeitenInfos();
        }

        /// <summary>
        /// Assigned once, in the constructor.
        /// </summary>
        public override Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }
    }
}
