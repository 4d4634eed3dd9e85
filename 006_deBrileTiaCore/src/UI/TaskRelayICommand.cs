/*
 * A command whose asynchronous step runs the execute delegate synchronously. The delegate receives
 * the parameter and the Dispatcher of the thread that built the command, which is null if that
 * thread has none. canExecute is stored in the base's field.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;

namespace de.BrileTia.Core.UI
{
    public class TaskRelayICommand<T> : TaskCommandBase<T>
    {

        protected System.Action<T, System.Windows.Threading.Dispatcher> execute = null;

        public TaskRelayICommand(System.Predicate<T> canExecute, System.Action<T, System.Windows.Threading.Dispatcher> execute)
        {
            this.canExecute = canExecute;
            this.execute = execute;
            this.dispatcher = System.Windows.Threading.Dispatcher.FromThread(Thread.CurrentThread);
        }

        /// <summary>
        /// The default predicate accepts every parameter.
        /// </summary>
        public TaskRelayICommand(System.Action<T, System.Windows.Threading.Dispatcher> execute) : this(p => true, execute)
        {
        }

        /// <summary>
        /// Leaves execute null; a subclass must set the delegate or override AsyncExecuteLogic.
        /// </summary>
        protected TaskRelayICommand()
        {
        }


        protected override System.Threading.Tasks.Task AsyncExecuteLogic(T parameter)
        {
            // The delegate runs before any task is returned, so an exception from it is thrown
            // here instead of inside the task, and the returned task is already complete.
            this.execute(parameter, this.dispatcher);
            return Task.FromResult<object>(null);
        }
    }
}
