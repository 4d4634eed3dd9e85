using System;
using System.Runtime.InteropServices;

namespace de.BrileTia.Core.Windows.WinAPI.Dbghelp
{
	// https://www.nuget.org/packages/ProcessHacker.NativeApi
	// https://www.google.com/search?client=firefox-b&q=MiniDumpWriteDump+.net

    internal static class NativeMethods
    {
        /// <summary>
        /// Dump type flag that includes the full process memory.
        /// </summary>
        public const int MINIDUMP_TYPE_MiniDumpWithFullMemory = 0x00000002;

        /// <returns>
        /// <see langword="true"/> wenn die Methode erfolgreich ist oder
        /// <see langword="false"/>, wenn diese fehlschlägt.
        /// </returns>
        [DllImport("Dbghelp.dll")]
        public static extern bool MiniDumpWriteDump(IntPtr hProcess, int ProcessId, IntPtr hFile, int DumpType, IntPtr ExceptionParam, IntPtr UserStreamParam, IntPtr CallbackParam);
    }
}
