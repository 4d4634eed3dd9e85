/*
 * A test result for a type that could not be set up; it always reports failure with the stored
 * exception, and Test does nothing.
 */
using System;

namespace de.BrileTia.WELDELIO.WWS.Testing
{
    sealed class FailedTestCommand : ITestCommand
    {
        public FailedTestCommand(Type type, Exception ex)
        {
            SourceType = type;
            Error = ex;
        }

        public string CommandString => "COMMAND KANN NICHT ABGERUFEN WERDEN!";

        public Exception Error { get; }

        public string Message => Error.ToString();

        public string Name => SourceType.FullName;

        public Type SourceType { get; }

        public bool Success => false;

        public CommandType Type => CommandType.Other;

        public void Test() { }
    }
}
