/*
 * Extension methods that stamp objects with creation and change times and with the ID of the user
 * logged into PermissionManager.Current; a current user is required.
 */
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    static class PermissionExtension
    {
        public static void SetChangeInfo(this ICreateChangeInfo info)
        {
            info.GeaendertAm = System.DateTime.Now;
            info.GeaendertVonMitarbeiter = PermissionManager.Current.CurrentUser.ID;
        }
        /// <summary>
        /// Also calls SetChangeInfo, so a new object carries matching created and changed stamps
        /// (two separate Now readings).
        /// </summary>
        public static void SetCreateInfo(this ICreateChangeInfo info)
        {
            info.ErstelltAm = System.DateTime.Now;
            info.ErstelltVonMitarbeiter = PermissionManager.Current.CurrentUser.ID;
            info.SetChangeInfo();
        }
        /// <summary>
        /// Objects that do not implement ICreateChangeInfo are ignored silently.
        /// </summary>
        public static void TrySetChangeInfo(this object info)
        {
            if (info is ICreateChangeInfo obj)
            {
                obj.SetChangeInfo();
            }
        }
        public static void TrySetCreateInfo(this object info)
        {
            if (info is ICreateChangeInfo obj)
            {
                obj.SetCreateInfo();
            }
        }
    }
}
