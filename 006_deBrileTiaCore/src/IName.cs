/*
 * Contract for objects that expose a read-only name string.
 */
namespace de.BrileTia.Core
{
	public interface IName
	{
		string Name { get; }
	}
}
