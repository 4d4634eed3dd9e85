/*
 * Shell folder-browse dialog settings, with the title marshalled as a platform string and the
 * handles as IntPtr.
 */
using System;
using System.Runtime.InteropServices;

namespace de.BrileTia.Core.Windows.WinAPI.Shellapi
{
	internal struct BROWSEINFO
	{
		public IntPtr hwndOwner;
		public IntPtr pidlRoot;
		public IntPtr pszDisplayName;
		[MarshalAs(UnmanagedType.LPTStr)]
		public string lpszTitle;
		public uint ulFlags;
		public IntPtr lpfn;
		public int lParam;
		public IntPtr iImage;
	}
}
