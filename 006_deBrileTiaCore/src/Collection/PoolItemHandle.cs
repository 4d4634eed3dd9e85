using System;

namespace de.BrileTia.Core.Collection
{
    /// <summary>
    /// Represents a handle to an item of a pool
    /// </summary>
    /// <typeparam name="TPoolItem">the type of the poll item</typeparam>
    public class PoolItemHandle<TPoolItem> : DisposableGuard
    {
        /// <summary>
        /// A handle to one pooled item. Release gives the item back through the callback at most
        /// once, and Dispose ends in Release.
        /// </summary>
        internal delegate void ReleaseItemCallback(TPoolItem item);

        /// <summary>
        /// Gets a value indicating whether this handle is released or not
        /// </summary>
        public bool IsReleased { get; private set; }

        /// <summary>
        /// Gets the handle item
        /// </summary>
        protected TPoolItem Item { get; private set; }

        /// <summary>
        /// Release this handle and the held item
        /// </summary>
        public void Release()
        {
            // Makes Release idempotent, so calling Dispose after Release does not return the item
            // twice.
            if (IsReleased)
            {
                return;
            }

            // The flag is set before the callbacks, so calling Release again from inside OnRelease
            // or the callback does nothing.
            IsReleased = true;

            // Runs while Item is still set, before the pool gets the item back.
            OnRelease();

            releaseItemCallback(Item);

            // The handle no longer refers to the item after giving it back.
            Item = default(TPoolItem);
        }

        /// <summary>
        /// Initializes an pool item into this handle
        /// </summary>
        /// <param name="item">the pool item</param>
        /// <param name="releaseItemCallback">the handle release event</param>
        internal void Initialize(TPoolItem item, ReleaseItemCallback releaseItemCallback)
        {
            // A handle holding a null item, or one without a callback, can be initialized again.
            if (Item != null && this.releaseItemCallback != null)
            {
                throw new InvalidOperationException("Already Initialized!");
            }

            // A released handle can never be initialized again, so each handle object is used for
            // one item only.
            if (IsReleased)
            {
                throw new InvalidOperationException("Already Released!");
            }

            Item = item;
            this.releaseItemCallback = releaseItemCallback;

            OnInitialize(item);
        }

        /// <summary>
        /// Perform disposing of the ressource
        /// </summary>
        /// <param name="disposing">True if you need to perform unmanaged ressource cleanup</param>
        protected sealed override void Dispose(bool disposing)
        {
            // The subclass cleanup runs before the item is handed back to the pool.
            OnDispose(disposing);
            Release();
        }

        /// <summary>
        /// Perform disposing of this handle
        /// </summary>
        /// <param name="disposing">True if you need to perform unmanaged ressource cleanup</param>
        protected virtual void OnDispose(bool disposing)
        {
        }

        /// <summary>
        /// This handle is initialized with a pool item
        /// </summary>
        /// <param name="item">the pool item</param>
        protected virtual void OnInitialize(TPoolItem item)
        {
        }

        /// <summary>
        /// This handle gets released and perform the cleanup
        /// </summary>
        protected virtual void OnRelease()
        {
        }

        ReleaseItemCallback releaseItemCallback;
    }
}
