using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.Objects;
using System.Collections;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Testing
{
    /// <summary>
    /// Represents the type of <see cref="IQueryBuilder"/>.
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// Other is 0, the default for an unset CommandType.
        /// </summary>
        Other = 0,
        Select = 1,
        Update = 2,
        Delete = 3,
        Insert = 4,
        /// <summary>
        /// Raw covers commands not made from a builder type.
        /// </summary>
        Raw = 5
    };

    /// <summary>
    /// Supports testing of commands that are passed to <see cref="ICommandExecutor"/> methods / commands used in the application.
    /// </summary>
    public interface ICommandTest
    {
        /// <summary>
        /// Expects a KeyValuePair with a name i.e. the method which kind_of_commands are containing in the array, as keys / QueryBuilder objects as values.
        /// </summary>
        IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting();

        /// <summary>
        /// Runs when <see cref="Main_Window.Window_Loaded(object, System.Windows.RoutedEventArgs)"/> is finished.
        /// </summary>
        void InitForTesting();
    }
}
