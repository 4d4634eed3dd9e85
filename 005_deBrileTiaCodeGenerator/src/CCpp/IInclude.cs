namespace de.BrileTia.CodeGenerator.CCpp
{
	/// <summary>
	/// One entry of the include block of a C/C++ file.
	/// </summary>
	public interface IInclude : IWriteValueToTextWriter<IInclude>
	{
	}
}
