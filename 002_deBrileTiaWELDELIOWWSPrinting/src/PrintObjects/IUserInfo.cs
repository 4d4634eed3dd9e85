/*
 * Exposes a read-write user for print objects.
 */
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public interface IUserInfo
    {
        User User {
            get;
            set;
        }
    }
}
