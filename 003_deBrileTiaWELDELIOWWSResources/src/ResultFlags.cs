/*
 * Bit flags for an edit outcome that can be combined with bitwise OR.
 */
namespace de.BrileTia.WELDELIO.WWS.Resources
{
	[System.Flags]
	public enum ResultFlags
	{
		None = 1,
		WriteChanges = 2,
		EditPrevious = 4,
		EditNext = 8
	}
}
