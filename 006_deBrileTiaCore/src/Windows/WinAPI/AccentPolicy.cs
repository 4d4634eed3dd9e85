/*
 * Sequential-layout struct carrying the accent state, flags, gradient colour and animation id for
 * native calls.
 */
using System.Runtime.InteropServices;

namespace de.BrileTia.Core.Windows.WinAPI
{
    [StructLayout(LayoutKind.Sequential)]
    public struct AccentPolicy
    {
		public AccentState AccentState;
		public int AccentFlags;
		public int GradientColor;
		public int AnimationId;
	}
}
