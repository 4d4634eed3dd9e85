namespace de.BrileTia.Core.Windows.WinAPI
{
	public enum AccentState
	{
        /// <summary>
        /// The numbers are not in declaration order: Gradient is 0 and Disabled is 1.
        /// </summary>
        Disabled			= 1,
		Gradient			= 0,
		TransparentGradient	= 2,
		Blurbehind			= 3,
        InvaludState        = 4
	}
}
