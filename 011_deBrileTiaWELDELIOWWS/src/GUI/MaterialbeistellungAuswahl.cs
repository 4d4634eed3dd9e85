/*
 * Selection dialog for Materialbeistellung items, titled by the localized "materialProvision"
 * string. Both public constructors pass to the private one. The parameterless one passes a null
 * ID, the other passes its ID. The private constructor builds the MaterialbeistellungAuswahlInfos
 * that feed the dialog.
 */
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class MaterialbeistellungAuswahl : AuswahlDialog<Materialbeistellung>
    {
        public MaterialbeistellungAuswahl(long iD)
            : this((long?)iD)
        {

        }

        public MaterialbeistellungAuswahl()
            : this(null)
        {

        }

        private MaterialbeistellungAuswahl(long? iD)
            : base(UI.AppEx.CurrentAppEx.FindString("materialProvision"), false, WindowStartupLocation.CenterOwner, true)
        {
            AuswahlInfos = new MaterialbeistellungAuswahlInfos(iD);
        }

        /// <summary>
        /// Get-only property, set once in the private constructor.
        /// </summary>
        public override Metro.Dialogs.AuswahlInfos AuswahlInfos
        {
            get;
        }
    }
}
