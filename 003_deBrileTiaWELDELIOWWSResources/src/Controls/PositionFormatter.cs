using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.Resources.Controls
{
	/// <summary>
	/// Position numbers as shown: a sub position follows its parent's number after a dot, e.g.
	/// position 2 under position 3 gives "3.2". Each number uses the configured
	/// PositionStringFormat, e.g. "00" gives "03.02".
	/// </summary>
	public static class PositionFormatter
	{
		public static string Format(int position, PositionBase parentPosition)
		{
			var text = position.ToString(LocalApplicationSettings.Current?.ItemHandeling?.PositionStringFormat);
			return parentPosition == null ? text : Format(parentPosition.Position, parentPosition.Parent) + "." + text;
		}
	}
}
