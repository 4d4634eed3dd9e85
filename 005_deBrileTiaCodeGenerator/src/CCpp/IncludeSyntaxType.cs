namespace de.BrileTia.CodeGenerator.CCpp
{
	/// <summary>
	/// <code>#include <./vulkan/vulkan.h></code> vs <code>#include "./vulkan/vulkan.h"</code>
	/// </summary>
	public enum IncludeSyntaxType : byte
	{
		Quotes,
		AngleBrackets
	}
}
