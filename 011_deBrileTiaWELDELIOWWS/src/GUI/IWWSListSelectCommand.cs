/*
 * Lets an implementer hand out its select query as a SelectBuilder.
 */
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI.Dialogs;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    internal interface IWWSListSelectCommand
    {
        SelectBuilder GetSelectCommand();
    }
}
