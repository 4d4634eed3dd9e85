/*
 * Declares the shell call that fills an SHFILEINFO for a path, marshalling strings as ANSI and
 * throwing on characters that cannot be mapped.
 */
using System;
using System.Runtime.InteropServices;

namespace de.BrileTia.Core.Windows.WinAPI.Shellapi
{
	internal static class NativeMethods
	{
		[DllImport("Shell32.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, Shell32.SHGFI uFlags);
	}
}
