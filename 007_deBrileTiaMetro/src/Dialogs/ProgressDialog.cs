using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using de.BrileTia.Core;
using MahApps.Metro.Controls;

namespace de.BrileTia.Metro.Dialogs
{
	/// <summary>
	/// Dialog that shows the progress of work running in the background. Its values may be set
	/// from any thread; the work closes it with <see cref="Close"/>.
	/// </summary>
	public sealed class ProgressDialog : MetroDialogBase, IProgress
	{
		private readonly object sync = new object();
		private readonly ManualResetEventSlim windowOpened = new ManualResetEventSlim();
		private bool _CanCancel;
		private bool _IsCanceled;
		private bool _IsIndeterminate = true;
		private long _Max;
		private string _Message;
		private long _Min;
		private long _Value;
		private bool closeRequested;

		public bool CanCancel
		{
			get { return this._CanCancel; }
			set { this._CanCancel = value; this.RaisePropertyChanged(nameof(this.CanCancel)); }
		}

		/// <summary>
		/// The exception the work of <see cref="Show(Action{ProgressDialog}, Action{ProgressDialog, Dispatcher}, bool, Window, bool)"/> ended with, else null.
		/// </summary>
		public Exception CaughtException { get; private set; }

		public bool IsCanceled
		{
			get { return this._IsCanceled; }
			private set { this._IsCanceled = value; this.RaisePropertyChanged(nameof(this.IsCanceled)); }
		}

		public bool IsIndeterminate
		{
			get { return this._IsIndeterminate; }
			set { this._IsIndeterminate = value; this.RaisePropertyChanged(nameof(this.IsIndeterminate)); }
		}

		public long Max
		{
			get { return this._Max; }
			set { this._Max = value; this.RaisePropertyChanged(nameof(this.Max)); }
		}

		public string Message
		{
			get { return this._Message; }
			set { this._Message = value; this.RaisePropertyChanged(nameof(this.Message)); }
		}

		public long Min
		{
			get { return this._Min; }
			set { this._Min = value; this.RaisePropertyChanged(nameof(this.Min)); }
		}

		public long Value
		{
			get { return Interlocked.Read(ref this._Value); }
			set { Interlocked.Exchange(ref this._Value, value); this.RaisePropertyChanged(nameof(this.Value)); }
		}

		protected override bool AllowShow => true;

		protected override bool AllowShowDialog => true;

		/// <summary>
		/// Runs the work in the background behind a modal progress dialog, which closes when the
		/// work ends. An exception of the work is kept in <see cref="CaughtException"/>; with
		/// catchErrors (the default, as for ProgressRelayCommand) it is shown in a message box, else
		/// thrown again here.
		/// </summary>
		public static ProgressDialog Show(Action<ProgressDialog, Dispatcher> work, bool catchErrors = true, Window owner = null, bool modal = true)
		{
			return Show(null, work, catchErrors, owner, modal);
		}

		/// <summary>
		/// As the other Show, with prepare run on the dialog first.
		/// </summary>
		public static ProgressDialog Show(Action<ProgressDialog> prepare, Action<ProgressDialog, Dispatcher> work, bool catchErrors = true, Window owner = null, bool modal = true)
		{
			var dialog = new ProgressDialog { Owner = owner };
			prepare?.Invoke(dialog);
			Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
			Task.Run(() =>
			{
				dialog.WaitForOpenWindow();
				try
				{
					work(dialog, dispatcher);
				}
				catch (Exception ex)
				{
					dialog.CaughtException = ex;
				}
				finally
				{
					dialog.Close();
				}
			});
			if (!modal)
			{
				dialog.Show();
				return dialog;
			}
			dialog.ShowDialog();
			if (dialog.CaughtException != null)
			{
				if (!catchErrors)
				{
					ExceptionDispatchInfo.Capture(dialog.CaughtException).Throw();
				}
				MetroMessageBox.ShowError(dialog.CaughtException, owner: owner);
			}
			return dialog;
		}

		/// <summary>
		/// Asks the work to stop; it ends when the work checks <see cref="IsCanceled"/>.
		/// </summary>
		public void Cancel()
		{
			if (this.CanCancel)
			{
				this.IsCanceled = true;
			}
		}

		/// <summary>
		/// Closes the dialog from any thread, also before its window has opened.
		/// </summary>
		public void Close()
		{
			lock (this.sync)
			{
				this.closeRequested = true;
				if (this.windowOpened.IsSet)
				{
					this.Window.Dispatcher.BeginInvoke(new Action(this.Window.Close));
				}
			}
		}

		public long Increment()
		{
			long value = Interlocked.Increment(ref this._Value);
			this.RaisePropertyChanged(nameof(this.Value));
			return value;
		}

		/// <summary>
		/// True only when the work ended neither with an exception nor cancelled.
		/// </summary>
		public override bool? ShowDialog()
		{
			base.ShowDialog();
			this.DialogResult = this.CaughtException == null && !this.IsCanceled;
			return this.DialogResult;
		}

		/// <summary>
		/// Blocks until the dialog's window is open.
		/// </summary>
		public void WaitForOpenWindow() => this.windowOpened.Wait();

		protected override MetroWindow GetDialogInstance()
		{
			return new ProgressDialogWindow(this);
		}

		/// <summary>
		/// Called by the window once it is open; true when it is to close right away.
		/// </summary>
		internal bool OnWindowOpened()
		{
			lock (this.sync)
			{
				this.windowOpened.Set();
				return this.closeRequested;
			}
		}

		/// <summary>
		/// Only the work closes the window; closing it otherwise asks the work to stop.
		/// </summary>
		internal bool OnWindowClosing()
		{
			lock (this.sync)
			{
				if (!this.closeRequested)
				{
					this.Cancel();
				}
				return this.closeRequested;
			}
		}
	}
}
