using System;

namespace de.BrileTia.Core
{
	/// <summary>
	/// Base of objects that end a state or give back a resource when they are disposed; the work is
	/// done once, by the first Dispose.
	/// </summary>
	public abstract class DisposableGuard : IDisposable
	{
		public bool IsDisposed { get; private set; }

		public void Dispose()
		{
			if (this.IsDisposed)
			{
				return;
			}

			this.IsDisposed = true;
			this.Dispose(true);
		}

		/// <summary>
		/// Perform disposing of the ressource
		/// </summary>
		/// <param name="disposing">True if you need to perform unmanaged ressource cleanup</param>
		protected abstract void Dispose(bool disposing);
	}

	/// <summary>
	/// A guard over one value, which is handed to <see cref="Dispose(bool, T)"/> at the end.
	/// </summary>
	public abstract class DisposableGuard<T> : DisposableGuard
	{
		protected DisposableGuard(T value)
		{
			this.Value = value;
		}

		protected T Value { get; }

		protected sealed override void Dispose(bool disposing)
		{
			this.Dispose(disposing, this.Value);
		}

		protected abstract void Dispose(bool disposing, T value);
	}
}
