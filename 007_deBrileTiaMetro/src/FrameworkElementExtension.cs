/*
 * Assigns a style only when one is given and otherwise keeps the current style.
 */
using System.Windows;

namespace de.BrileTia.Metro
{
	public static class FrameworkElementExtension
	{
		public static void SetStyleIfNotNull(this FrameworkElement element, Style style)
		{
			if (style != null)
			{
				element.Style = style;
			}
		}
	}
}
