/*
 * Declares a helper class with no members, so it has no behavior.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.Helper
{
    class PrintTextBausteinHelper
    {
    }
}
