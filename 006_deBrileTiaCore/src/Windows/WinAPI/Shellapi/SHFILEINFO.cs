using System;
using System.Runtime.InteropServices;

namespace de.BrileTia.Core.Windows.WinAPI.Shellapi
{
	/// <summary>
	/// File information filled by SHGetFileInfo (ANSI layout).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct SHFILEINFO
	{
		public IntPtr hIcon;
		public int iIcon;
		public uint dwAttributes;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.MAX_PATH)]
		public string szDisplayName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
		public string szTypeName;
	}

	internal static class Shell32
	{
		/// <summary>
		/// Flags of SHGetFileInfo.
		/// </summary>
		[Flags]
		public enum SHGFI : uint
		{
			LargeIcon = 0x0,
			SmallIcon = 0x1,
			UseFileAttributes = 0x10,
			Icon = 0x100,
			DisplayName = 0x200,
			TypeName = 0x400,
		}
	}
}
