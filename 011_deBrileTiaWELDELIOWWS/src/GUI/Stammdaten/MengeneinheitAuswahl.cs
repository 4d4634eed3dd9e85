/*
 * Selection dialog for Mengeneinheit entries. Its title comes from "unitType", and it uses the
 * same Infos class as MengeneinheitenBearbeiten.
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
    class MengeneinheitAuswahl : AuswahlDialog<Mengeneinheit>
    {
            public MengeneinheitAuswahl() : base(AppEx.CurrentAppEx.FindString("unitType"), false, WindowStartupLocation.CenterOwner, true)
            {
                AuswahlInfos = new AuswahlInfos.MengeneinheitAuswahlErstellenBearbeitenInfos();
            }

            /// <summary>
            /// Assigned once, in the constructor.
            /// </summary>
            public override Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }
    }
}
