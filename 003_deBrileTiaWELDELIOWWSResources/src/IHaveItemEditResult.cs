/*
 * Contract for an object whose edit result flags can be set, with an option to close a dialog.
 */
namespace de.BrileTia.WELDELIO.WWS.Resources
{
	public interface IHaveItemEditResult
	{
		ItemEditResult EditResult { get; }

		void SetFlag(ResultFlags flags, bool closeDialog);
	}
}
