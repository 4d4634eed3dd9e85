/*
 * Window composition attribute id and a data block that points to an attribute payload such as
 * AccentPolicy and gives its size.
 */
using System;
using System.Runtime.InteropServices;

namespace de.BrileTia.Core.Windows.WinAPI
{
	public enum WindowCompositionAttribute
	{
		WCA_ACCENT_POLICY = 0x13
	}

    [StructLayout(LayoutKind.Sequential)]
    public struct WindowCompositionAttributeData
    {
        public WindowCompositionAttribute Attribute;
        public IntPtr Data;
        public int SizeOfData;
    }
}
