/*
 * Describes a testable command: Test runs it, and the other properties describe the command and
 * its outcome, with CommandType classifying it as select, update, delete, insert, raw or other.
 */
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using System;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Testing
{
    /// <summary>
    /// Represents a command that can be tested.
    /// </summary>
    public interface ITestCommand
    {
        string CommandString { get; }
        Exception Error { get; }
        string Message { get; }
        string Name { get; }
        Type SourceType { get; }
        bool Success { get; }
        CommandType Type { get; }
        void Test();
    }
}
