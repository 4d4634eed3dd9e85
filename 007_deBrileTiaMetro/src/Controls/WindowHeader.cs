using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace de.BrileTia.Metro.Controls
{
	/// <summary>
	/// Header bar of a window; without content of its own it shows the window's title.
	/// </summary>
	public class WindowHeader : ContentControl
	{
		public WindowHeader()
		{
			this.Loaded += (s, e) =>
			{
				if (this.Content == null && Window.GetWindow(this) is Window window)
				{
					this.SetBinding(ContentProperty, new Binding(nameof(Window.Title)) { Source = window });
				}
			};
		}
	}
}
