/*
 * Progress contract with a Min..Max range, a current Value, a message, an indeterminate switch and
 * cancellation support.
 */
#region Using Directives

using System;

#endregion

namespace de.BrileTia.Core
{
	public interface IProgress
	{
		bool CanCancel { get; set; }
		bool IsCanceled { get; }
		bool IsIndeterminate { get; set; }
		long Max { get; set; }
		string Message { get; set; }
		long Min { get; set; }
		long Value { get; set; }
		void Cancel();
		long Increment();
	}
}
