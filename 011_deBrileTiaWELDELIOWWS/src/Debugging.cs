using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace de.BrileTia.WELDELIO.WWS
{
    /// <summary>
    /// Writes a minidump of this process, with the exception being handled, into App.DebugDir.
    /// </summary>
    static class Debugging
    {
        /// <summary>
        /// Must match the native MINIDUMP_EXCEPTION_INFORMATION, packed to 4 bytes, so on 64-bit
        /// the pointer follows the thread ID with no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct MinidumpExceptionInformation
        {
            public uint ThreadId;
            public IntPtr ExceptionPointers;
            public int ClientPointers;
        }

        // MiniDumpWithDataSegs | MiniDumpWithHandleData | MiniDumpWithThreadInfo
        private const int DumpType = 0x1 | 0x4 | 0x1000;

        [DllImport("dbghelp.dll", SetLastError = true)]
        private static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, SafeHandle hFile, int dumpType, ref MinidumpExceptionInformation exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

        [DllImport("kernel32.dll")]
        private static extern uint GetCurrentThreadId();

        public static void DumpCurrentException(string fileName)
        {
            Directory.CreateDirectory(App.DebugDir);
            // FileMode.Create overwrites an earlier dump of the same name.
            using (var file = new FileStream(Path.Combine(App.DebugDir, fileName), FileMode.Create, FileAccess.Write))
            using (var process = Process.GetCurrentProcess())
            {
                var info = new MinidumpExceptionInformation
                {
                    ThreadId = GetCurrentThreadId(),
                    ExceptionPointers = Marshal.GetExceptionPointers(),
                    ClientPointers = 0
                };
                if (!MiniDumpWriteDump(process.Handle, (uint)process.Id, file.SafeFileHandle, DumpType, ref info, IntPtr.Zero, IntPtr.Zero))
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
        }
    }
}
