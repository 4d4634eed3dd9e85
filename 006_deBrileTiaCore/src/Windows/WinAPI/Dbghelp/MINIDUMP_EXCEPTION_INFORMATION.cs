/*
 * Native-layout exception information for writing a minidump: a thread id, a pointer to the
 * exception pointers, and a flag telling whose address space they are in, packed to 4 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace de.BrileTia.Core.Windows.WinAPI.Dbghelp
{
	// https://www.nuget.org/packages/ProcessHacker.NativeApi
	// https://www.google.com/search?client=firefox-b&q=MiniDumpWriteDump+.net

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct MINIDUMP_EXCEPTION_INFORMATION
    {
        public uint ThreadId;

        public IntPtr ExceptionPointers;

        public int ClientPointers;
    }
}
