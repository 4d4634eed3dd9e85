using System.Windows.Input;

namespace de.BrileTia.Core
{
    public static class CommandExtensions
    {
        /// <summary>
        /// Executes the command only while it can execute; returns whether it ran.
        /// </summary>
        public static bool ExecuteIfEnabled(this ICommand command, object parameter = null)
        {
            if (command == null || !command.CanExecute(parameter))
            {
                return false;
            }
            command.Execute(parameter);
            return true;
        }
    }
}
