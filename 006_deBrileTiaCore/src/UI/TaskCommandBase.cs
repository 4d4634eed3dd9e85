using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace de.BrileTia.Core.UI
{
    /// <summary>
    /// Command whose work is a task; the command reports that it cannot execute while the task runs.
    /// </summary>
    public abstract class TaskCommandBase<T> : ICommand
    {
        protected System.Predicate<T> canExecute = null;
        protected System.Windows.Threading.Dispatcher dispatcher = null;

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool IsExecuting { get; private set; }

        public bool CanExecute(object parameter)
        {
            return !this.IsExecuting && (this.canExecute == null || this.canExecute((T)parameter));
        }

        public async void Execute(object parameter)
        {
            await this.ExecuteAsync((T)parameter);
        }

        public async Task ExecuteAsync(T parameter)
        {
            this.IsExecuting = true;
            try
            {
                await this.AsyncExecuteLogic(parameter);
            }
            finally
            {
                this.IsExecuting = false;
                CommandManager.InvalidateRequerySuggested();
            }
        }

        protected abstract Task AsyncExecuteLogic(T parameter);
    }
}
