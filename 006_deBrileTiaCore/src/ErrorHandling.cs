namespace de.BrileTia.Core
{
	/// <summary>
	/// Tells how a value that cannot be handled is treated: throw, use the type default, use
	/// null, or only log it.
	/// </summary>
	public enum ErrorHandling
	{
	    // Summary:
	    //     Throws an exception for the error.
	    Throw = 0,
	    //
	    // Summary:
	    //     Uses the default value for the target type for the value that cannot be
	    //     handled.
	    Default = 1,
	    // Examples:
	    //     Assigns null for the value that cannot be converted; or uses an empty
	    //     string for the value that cannot be converted to string.
	    Null = 2,
	    // Logs the error and goes on.
	    LoggingOnly = 3,
	}
}
