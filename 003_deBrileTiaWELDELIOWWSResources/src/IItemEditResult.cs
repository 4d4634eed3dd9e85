/*
 * Result of an item edit: its flags, whether it succeeded and, in the generic form, the item.
 */
namespace de.BrileTia.WELDELIO.WWS.Resources
{
	public interface IItemEditResult
	{
		ResultFlags Flags { get; }
		bool HasSucceeded { get; }
	}

	public interface IItemEditResult<out T> : IItemEditResult
	{
		T Item { get; }
	}
}
