/*
 * Tells where an argument value came from, if from anywhere.
 */
namespace de.BrileTia.CodeGenerator.Helpers
{
	public enum ArgumentSource
	{
		None,
		CommandLineArgument,
		EnvironmentVariable
	}
}
