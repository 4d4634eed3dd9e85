/*
 * Byte-sized choice of auto-run for all users or only for the current user.
 */
namespace de.BrileTia.Core.Windows
{
	public enum AutoRunUserScope : byte
	{
		AllUsers,
		CurrentUser
	}
}
