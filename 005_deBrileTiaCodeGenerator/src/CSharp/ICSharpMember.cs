using System.Collections.Generic;

namespace de.BrileTia.CodeGenerator.CSharp
{
	/// <summary>
	/// Note: You have to overrride equals and hash of implementer
	/// </summary>
	public interface ICSharpMember
	{
		List<MemberAttribute> Attributes { get; set; }
		string Comment { get; }
		string Name { get; }
	}
}
