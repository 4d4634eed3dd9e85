using System;

namespace de.BrileTia.Core
{
	/// <summary>
	/// Base of objects with an initialization phase; BeginInit calls nest, and the phase ends with
	/// the last EndInit.
	/// </summary>
	[Serializable()]
	public abstract class InitObject : IInit
	{
		[NonSerialized]
		private int initCount;

		public bool IsInitializing => this.initCount > 0;

		public IDisposable BeginInit()
		{
			if (++this.initCount == 1)
			{
				this.OnIsInitializingChanged(true);
			}

			return new EndInitGuard(this);
		}

		public void EndInit()
		{
			if (this.initCount > 0 && --this.initCount == 0)
			{
				this.OnIsInitializingChanged(false);
			}
		}

		protected virtual void OnIsInitializingChanged(bool isInitializing)
		{
		}

		private sealed class EndInitGuard : DisposableGuard<InitObject>
		{
			public EndInitGuard(InitObject value) : base(value)
			{
			}

			protected override void Dispose(bool disposing, InitObject value) => value.EndInit();
		}
	}
}
