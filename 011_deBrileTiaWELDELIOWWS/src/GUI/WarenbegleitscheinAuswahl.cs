/*
 * Selection dialog for Warenbegleitschein items, titled with the "docket" string resource. Its
 * AuswahlInfos are built from an optional Auftrag.
 */
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class WarenbegleitscheinAuswahl : AuswahlDialog<Warenbegleitschein>
    {

        /// <summary>
        /// Passes a null Auftrag on to WarenbegleitscheinAuswahlInfos.
        /// </summary>
        public WarenbegleitscheinAuswahl() : this(null)
        {

        }

        public WarenbegleitscheinAuswahl(Auftrag auftrag) : base(AppEx.CurrentAppEx.FindString("docket"))
        {
            this.AuswahlInfos = new WarenbegleitscheinAuswahlInfos(auftrag);
        }

        /// <summary>
        /// Get-only, so it is set once, in the constructor.
        /// </summary>
        public override de.BrileTia.Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }

    }
}
