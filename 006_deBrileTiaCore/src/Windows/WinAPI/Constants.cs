/*
 * Native path length limit of 260 characters, including the terminating null.
 */
namespace de.BrileTia.Core.Windows.WinAPI
{
	public static class Constants
	{
		public const int MAX_PATH = 260;
	}
}
