using System;
using System.Windows.Input;

namespace de.BrileTia.Core.UI
{
    /// <summary>
    /// Base of the project's commands; WPF asks again for CanExecute whenever it re-queries its
    /// commands.
    /// </summary>
    public abstract class CommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public virtual bool CanExecute(object parameter) => true;

        public abstract void Execute(object parameter);
    }

    /// <summary>
    /// Command with a typed parameter; a null parameter arrives as default(T).
    /// </summary>
    public abstract class CommandBase<T> : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        bool ICommand.CanExecute(object parameter) => this.CanExecute(parameter == null ? default : (T)parameter);

        void ICommand.Execute(object parameter) => this.Execute(parameter == null ? default : (T)parameter);

        public virtual bool CanExecute(T parameter) => true;

        protected void RaiseCanExecuteChange() => CommandManager.InvalidateRequerySuggested();

        public abstract void Execute(T parameter);
    }
}
