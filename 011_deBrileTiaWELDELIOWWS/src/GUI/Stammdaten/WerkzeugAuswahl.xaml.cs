/*
 * Tool selection dialog titled with the localized "tool" string and centred on its owner; every
 * read of AuswahlInfos returns a fresh tool infos instance.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    internal class WerkzeugAuswahl : AuswahlDialog<Werkzeug>
    {
        public WerkzeugAuswahl()
            : base(AppEx.AppFindString("tool"), false, WindowStartupLocation.CenterOwner)
        {
        }

        public override Metro.Dialogs.AuswahlInfos AuswahlInfos => new AuswahlInfos.WerkzeugeAuswahlErstellenBearbeitenInfos();
    }
}
