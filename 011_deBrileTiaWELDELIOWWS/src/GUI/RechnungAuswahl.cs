/*
 * Bill selection dialog over Rechnung items. The parameterless constructor passes a null
 * assignment, the other passes its ID, and the private constructor builds the RechnungAuswahlInfos
 * that drive the dialog.
 */
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class RechnungAuswahl : AuswahlDialog<Rechnung>
    {
        public RechnungAuswahl()
            : this(null)
        {
        }

        public RechnungAuswahl(long auftrag)
            : this((long?)auftrag)
        {
        }

        private RechnungAuswahl(long? auftrag)
            : base(UI.AppEx.CurrentAppEx.FindString("billSelection"), false, WindowStartupLocation.CenterOwner, true)
        {
            AuswahlInfos = new RechnungAuswahlInfos(auftrag);
        }

        /// <summary>
        /// Get-only, assigned once in the private constructor.
        /// </summary>
        public override Metro.Dialogs.AuswahlInfos AuswahlInfos
        {
            get;
        }
    }
}
