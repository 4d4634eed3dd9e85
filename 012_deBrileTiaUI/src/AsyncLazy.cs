using System;
using System.Threading.Tasks;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;

namespace de.BrileTia.UI
{
    /// <summary>
    /// Value that is loaded in the background on its first read. Item is default until the value
    /// is there; then Item is announced as changed, so bindings show it.
    /// </summary>
    public abstract class AsyncLazyBase<T> : NotifyBase, IAsyncLazy<T>
    {
        private readonly object sync = new object();
        private bool isLoading;
        private T item;
        private Task<T> task;

        public event LSValueEventHandler<IIsLoading, bool> IsLoadingChanged;

        public bool IsLoading
        {
            get => this.isLoading;
            private set
            {
                this.isLoading = value;
                this.RaisePropertyChanged(nameof(this.IsLoading));
                this.IsLoadingChanged?.Invoke(this, new LSGenericEventArgs<bool>(value));
            }
        }

        public T Item
        {
            get
            {
                this.Start();
                return this.item;
            }
        }

        object IAsyncLazy.Item => this.Item;

        /// <summary>
        /// Blocks until the value is loaded; a failed load throws its exception here.
        /// </summary>
        public T WaitForValue() => this.Start().GetAwaiter().GetResult();

        object IAsyncLazy.WaitForValue() => this.WaitForValue();

        protected abstract T Load();

        private Task<T> Start()
        {
            lock (this.sync)
            {
                if (this.task == null)
                {
                    this.IsLoading = true;
                    this.task = Task.Run(() => this.Load());
                    this.task.ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            this.item = t.Result;
                        }
                        this.IsLoading = false;
                        this.RaisePropertyChanged(nameof(this.Item));
                    });
                }
                return this.task;
            }
        }
    }

    public class AsyncLazy<T> : AsyncLazyBase<T>
    {
        private readonly Func<T> load;

        public AsyncLazy(Func<T> load)
        {
            this.load = load ?? throw new ArgumentNullException(nameof(load));
        }

        protected override T Load() => this.load();
    }
}
