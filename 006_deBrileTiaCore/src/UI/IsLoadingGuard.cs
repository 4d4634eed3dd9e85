/*
 * Sets IsLoading to true on an object for the lifetime of the guard and sets it back to false when
 * the guard is disposed. The reset is skipped if a token was given and cancellation has been
 * requested. SettableProxy lets an object that only exposes IsLoading be guarded: reads come from
 * the object and writes go to a callback.
 */
using System;

namespace de.BrileTia.Core.UI
{
    public sealed class IsLoadingGuard : DisposableGuard<IIsLoadingSettable>
    {
        public IsLoadingGuard(IIsLoadingSettable isloading) : base(isloading)
        {
            // Writes only when IsLoading is not already true, which avoids a redundant set.
            if (!isloading.IsLoading)
            {
                isloading.IsLoading = true;
            }
        }

        public IsLoadingGuard(IIsLoadingSettable isloading, System.Threading.CancellationToken cancelToken) : this(isloading)
        {
            Token = cancelToken;
        }

        /// <summary>
        /// Null for the constructors that take no token, in which case Dispose always resets.
        /// </summary>
        public System.Threading.CancellationToken? Token { get; }

        private class SettableProxy : IIsLoadingSettable, IIsLoading
        {
            public SettableProxy(IIsLoading obj, System.Action<bool> setCallback)
            {
                this.obj = obj;
                this.setCallback = setCallback;
            }

            /// <summary>
            /// The proxy only forwards reads and writes, so subscribing to or unsubscribing from
            /// the change event throws.
            /// </summary>
            public event LSValueEventHandler<IIsLoading, bool> IsLoadingChanged
            {
                add
                {
                    throw new System.NotSupportedException();
                }
                remove
                {
                    throw new System.NotSupportedException();
                }
            }

            private readonly IIsLoading obj;
            private readonly System.Action<bool> setCallback;

            public bool IsLoading { get => this.obj.IsLoading; set => this.setCallback(value); }

            bool IIsLoading.IsLoading => IsLoading;
        }

        public IsLoadingGuard(IIsLoading isloading, System.Action<bool> setIsLoading, System.Threading.CancellationToken cancelToken) :
            this(new SettableProxy(isloading, setIsLoading), cancelToken)
        {
        }

        public IsLoadingGuard(IIsLoading isloading, System.Action<bool> setIsLoading) :
            this(new SettableProxy(isloading, setIsLoading))
        {
        }

        protected override void Dispose(bool disposing, IIsLoadingSettable value)
        {
            // After cancellation, IsLoading is left true.
            if (this.Token != null && this.Token.Value.IsCancellationRequested)
            {
                return;
            }
            value.IsLoading = false;
        }
    }
}
