/*
 * Exposes a NamespaceDefinition; CPPGenerator uses it to write nested namespace blocks.
 */
namespace de.BrileTia.CodeGenerator
{
	public interface IHaveNamespace
	{
		NamespaceDefinition Namespace { get; }
	}
}
