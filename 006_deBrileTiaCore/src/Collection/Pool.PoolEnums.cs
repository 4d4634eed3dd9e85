/*
 * Chooses whether a pool get waits for an item or returns null at once.
 */
namespace de.BrileTia.Core.Collection
{
	public enum PoolGetMode
	{
		Blocking,
		NonBlocking
	}
}
