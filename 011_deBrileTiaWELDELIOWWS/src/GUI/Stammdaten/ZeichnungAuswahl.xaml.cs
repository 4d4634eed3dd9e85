/*
 * Selection dialog for the drawings of one article: the constructor builds the drawing infos once
 * from the given article and keeps them in a get-only property.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    internal class ZeichnungAuswahl : AuswahlDialog<Zeichnung>
    {
        public ZeichnungAuswahl(Artikel art)
            :base(AppEx.CurrentAppEx.FindString("drawings"), false, WindowStartupLocation.CenterOwner)
        {
            AuswahlInfos = new GUI.AuswahlInfos.ZeichnungAuswahlErstellenBearbeitenInfos(art);
        }

        public override Metro.Dialogs.AuswahlInfos AuswahlInfos { get;  }
    }
}
