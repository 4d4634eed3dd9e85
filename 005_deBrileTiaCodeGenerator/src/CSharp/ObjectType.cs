namespace de.BrileTia.CodeGenerator.CSharp
{
	public enum ObjectType
	{
		///<summary>
		/// Normal class independent from abstract, sealed or static keyword
		/// </summary>
		Class,
		/// <summary>
		/// Abstract, sealed and static variants only add a modifier in front of "class".
		/// </summary>
		AbstactClass,
		SealedClass,
		StaticClass,
		Struct,
		Interface,
		Enum
	}
}
