/*
 * Unit of work that runs with its queue and a progress sink.
 */
using System;

namespace de.BrileTia.Core.Threading
{
	public interface IWorkItem
	{
		void Execute(BackgroundQueue queue, IProgress progress);
	}
}
