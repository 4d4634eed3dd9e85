/*
 * Contract for objects that expose a read-only text description.
 */
namespace de.BrileTia.Core
{
	public interface IDescription
	{
		string Description { get; }
	}
}
