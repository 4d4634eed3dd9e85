using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using de.BrileTia.UI.Controls;

namespace de.BrileTia.Metro.Controls
{
	/// <summary>
	/// Overlay with a running progress bar over the content below it, shown while Show is true.
	/// </summary>
	public class LoadingControl : OverlayControlBase
	{
		public LoadingControl()
		{
			this.Content = new Border
			{
				Background = new SolidColorBrush(Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF)),
				Child = new ProgressBar { IsIndeterminate = true, Width = 160, Height = 12, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center }
			};
		}
	}
}
