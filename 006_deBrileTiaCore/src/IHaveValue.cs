/*
 * Contract for objects that report whether they currently hold a value.
 */
namespace de.BrileTia.Core
{
	public interface IHaveValue
	{
		bool HasValue { get; }
	}
}
