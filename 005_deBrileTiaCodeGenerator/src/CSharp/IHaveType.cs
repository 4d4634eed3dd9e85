/*
 * Exposes a .NET Type, which Using.From reads to take its namespace.
 */
using System;

namespace de.BrileTia.CodeGenerator.CSharp
{
	public interface IHaveType
	{
		Type Type { get; }
	}
}
