using System;

namespace de.BrileTia.Core.UI
{
    /// <summary>
    /// Command made of delegates; without canExecute it can always execute.
    /// </summary>
    public class RelayICommand : CommandBase
    {
        private readonly Predicate<object> canExecute;
        private readonly Action<object> execute;

        public RelayICommand(Action<object> execute) : this(null, execute)
        {
        }

        public RelayICommand(Predicate<object> canExecute, Action<object> execute)
        {
            this.canExecute = canExecute;
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public override bool CanExecute(object parameter) => this.canExecute == null || this.canExecute(parameter);

        public override void Execute(object parameter) => this.execute(parameter);
    }

    /// <summary>
    /// Command made of delegates with a typed parameter.
    /// </summary>
    public class RelayICommand<T> : CommandBase<T>
    {
        private readonly Predicate<T> canExecute;
        private readonly Action<T> execute;

        public RelayICommand(Action<T> execute) : this(null, execute)
        {
        }

        public RelayICommand(Predicate<T> canExecute, Action<T> execute)
        {
            this.canExecute = canExecute;
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public override bool CanExecute(T parameter) => this.canExecute == null || this.canExecute(parameter);

        public override void Execute(T parameter) => this.execute(parameter);
    }
}
