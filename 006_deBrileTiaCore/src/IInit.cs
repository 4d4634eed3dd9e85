/*
 * Contract for batch initialisation: a begin call returning an IDisposable, an end call and a
 * state flag.
 */
using System;

namespace de.BrileTia.Core
{
	public interface IInit
	{
		bool IsInitializing { get; }
		IDisposable BeginInit();
		void EndInit();
	}
}
