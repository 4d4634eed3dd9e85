/*
 * Contract for objects that carry a settable negation flag named IsNot.
 */
namespace de.BrileTia.Core
{
	public interface IIsNot
	{
		bool IsNot { get; set; }
	}
}
