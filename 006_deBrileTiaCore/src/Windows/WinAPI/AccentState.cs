namespace de.BrileTia.Core.Windows.WinAPI
{
	public enum AccentState
	{
        /// <summary>
        /// The numbers follow declaration order: Disabled is 0 and Gradient is 1.
        /// </summary>
        Disabled			= 0,
		Gradient			= 1,
		TransparentGradient	= 2,
		Blurbehind			= 3,
        InvaludState        = 4
	}
}
