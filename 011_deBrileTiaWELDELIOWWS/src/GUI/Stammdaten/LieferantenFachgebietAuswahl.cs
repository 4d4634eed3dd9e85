/*
 * Selection dialog for supplier specialties. Its only constructor takes the blacklist, so every
 * caller supplies one, and the blacklist goes to LieferantenfachgebietAuswahlInfos.
 */
using System.Collections;
using System.Collections.Generic;
using de.BrileTia.Core;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    class LieferantenFachgebietAuswahl: AuswahlDialog<LieferantenFachgebiet>
    {
        public LieferantenFachgebietAuswahl(IEnumerable<LieferantenFachgebiet> blacklist) : base(AppEx.CurrentAppEx.FindString("suppliersSpecialtie"), false, WindowStartupLocation.CenterOwner, true) {

            AuswahlInfos = new AuswahlInfos.LieferantenfachgebietAuswahlInfos(blacklist);
        }

        /// <summary>
        /// Assigned once, in the constructor.
        /// </summary>
        public override Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }
    }
}
