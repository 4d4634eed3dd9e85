/*
 * Event data that reports a load's stage. The exception constructor sets the stage to Faulted;
 * otherwise Exception stays null. Each Has/Is property tests exactly one stage. The implicit
 * conversions let the args stand in directly where a LoadingStage or an Exception is expected.
 */
using System;


namespace de.BrileTia.WELDELIO.WWS.GUI
{
	class LoadedEventArgs : System.EventArgs
	{
		public LoadedEventArgs(LoadingStage stage)
		{
			this.Stage = stage;
		}

		public LoadedEventArgs(Exception exception) : this(LoadingStage.Faulted)
		{
			this.Exception = exception;
		}

		public Exception Exception { get; }

		public bool HasFailed => this.Stage == LoadingStage.Faulted;

		public bool HasStarted => this.Stage == LoadingStage.Started;

		public bool HasSucceeded => this.Stage == LoadingStage.Loaded;

		public bool IsCancelled => this.Stage == LoadingStage.Cancelled;

		public LoadingStage Stage
		{
			get;
		}

		public static implicit operator Exception(LoadedEventArgs args)
		{
			return args.Exception;
		}

		public static implicit operator LoadingStage(LoadedEventArgs args)
		{
			return args.Stage;
		}
	}
}
