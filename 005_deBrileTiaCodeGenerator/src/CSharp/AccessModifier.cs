/*
 * Lists the access levels a generated type may declare.
 */
namespace de.BrileTia.CodeGenerator.CSharp
{
	public enum AccessModifier
	{
		Public,
		Internal,
		Private
	}
}
