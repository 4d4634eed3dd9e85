/*
 * Extends selection info with a factory for an evaluation's result view.
 */
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen
{
    internal interface IAuswertungInfos : IAuswahlInfos
    {
        System.Windows.UIElement GetNewResultViewElement();
    }
}
