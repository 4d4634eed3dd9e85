/*
 * Contract for objects that expose an ITypeInfo through their Info property.
 */
namespace de.BrileTia.Core.Reflection
{
	public interface IHaveTypeInfo
	{
		ITypeInfo Info { get; }
	}
}
