using System;

namespace de.BrileTia.Core.Reflection
{
	/// <summary>
	/// User-friendly name and description of a type.
	/// </summary>
	public interface ITypeInfo
	{
		string Name { get; }
		string Description { get; }
		Type Type { get; }
	}
}
