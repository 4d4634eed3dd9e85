/*
 * Category names for System.ComponentModel.Category, which group properties under these headings
 * in designer property grids, as PositionDisplay does for its position properties.
 */
namespace de.BrileTia.WELDELIO.WWS.Resources
{
	public static class WeldelioCategory
	{
		public const string Additional = "BrileTia WELDELIO - Sonstige";
		public const string Calculation = "BrileTia WELDELIO - Kalkulation";
		public const string General = "BrileTia WELDELIO";
		public const string Item = "BrileTia WELDELIO - Artikel";
		public const string Position = "BrileTia WELDELIO - Position";
	}
}
