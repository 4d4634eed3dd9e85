/*
 * Contract pairing an exception Type with a method that turns an exception into text.
 */
using System;

namespace de.BrileTia.Core
{
	public interface IDetailedExceptionInfo
	{
		Type ExceptionType { get; }

		string ExceptionToString(Exception ex);
	}
}
