using System;
using System.Threading;

namespace de.BrileTia.Core
{
	/// <summary>
	/// IProgress on the console: the message and, unless indeterminate, the percent as "000 %" on
	/// one line that is rewritten in place. Increment may be called from several threads.
	/// </summary>
	public sealed class ConsoleProgress : IProgress, IDisposable
	{
		private readonly object sync = new object();
		private string message;
		private long value;
		private int shownPercent = -1;

		public ConsoleProgress()
		{
		}

		public ConsoleProgress(long max)
		{
			this.Max = max;
		}

		public bool CanCancel { get; set; }
		public bool IsCanceled { get; private set; }
		public bool IsIndeterminate { get; set; }
		public long Max { get; set; }
		public long Min { get; set; }

		public string Message
		{
			get => this.message;
			set
			{
				lock (this.sync)
				{
					// A new message starts a new line, so the former one stays readable.
					if (this.message != null)
						Console.WriteLine();
					this.message = value;
					this.shownPercent = -1;
					if (value != null)
						this.Write();
				}
			}
		}

		public long Value
		{
			get => Interlocked.Read(ref this.value);
			set
			{
				Interlocked.Exchange(ref this.value, value);
				this.Write();
			}
		}

		public void Cancel()
		{
			if (this.CanCancel)
				this.IsCanceled = true;
		}

		public long Increment()
		{
			var result = Interlocked.Increment(ref this.value);
			this.Write();
			return result;
		}

		public void Dispose()
		{
			lock (this.sync)
				Console.WriteLine();
		}

		private void Write()
		{
			lock (this.sync)
			{
				if (this.IsIndeterminate || this.Max <= this.Min)
				{
					if (this.shownPercent == -1 && this.message != null)
						Console.Write("\r" + this.message);
					this.shownPercent = -2;
					return;
				}

				var percent = (int)((this.Value - this.Min) * 100 / (this.Max - this.Min));
				if (percent == this.shownPercent)
					return;
				this.shownPercent = percent;
				Console.Write("\r" + (this.message == null ? "" : this.message + " ") + percent.ToString("000") + " %");
			}
		}
	}
}
