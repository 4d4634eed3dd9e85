/*
 * Runs a delegate on a new STA background thread and returns a task. The task completes with the
 * delegate's result or faults with its exception. The non-generic form wraps the action so that it
 * returns null.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;

namespace de.BrileTia.Core.Threading
{
    public static class TaskHelper
    {
        public static Task ExecuteInSTAThread(Action act)
        {
            return TaskHelper.ExecuteInSTAThread<object>(() =>
            {
                act();
                return null;
            });
        }

        public static Task<T> ExecuteInSTAThread<T>(Func<T> act)
        {
            var tcs = new TaskCompletionSource<T>();
            var thread = new Thread(() =>
            {
                try
                {
                    T result = act();
                    tcs.TrySetResult(result);
                    // CurrentDispatcher returns this thread's dispatcher, creating one if the
                    // action made none. It is shut down only after a successful result.
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.InvokeShutdown();
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the process alive if the task is never awaited.
            thread.IsBackground = true;
            thread.Start();

            return tcs.Task;

        }
    }
}
