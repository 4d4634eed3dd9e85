/*
 * Attached Show property that adds a toggle button to a MetroWindow's right window commands, bound
 * two-way to the window's Topmost property. The created button is stored in a read-only attached
 * Button property on the window, so that setting Show to false can find the button and remove it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using MahApps.Metro.Controls;
using MahApps.Metro.IconPacks;
using de.BrileTia.UI;
using de.BrileTia.UI.Resources;

namespace de.BrileTia.Metro
{
	public static class TopmostToggle
	{
		static TopmostToggle()
		{
			// ButtonProperty can only be read from the key after the key is registered, so these
			// lines must stay in this order.
			ShowProperty = DependencyProperty.RegisterAttached("Show", typeof(bool), typeof(TopmostToggle), new PropertyMetadata(false, ShowProperty_Changed));

			ButtonPropertyKey = DependencyProperty.RegisterAttachedReadOnly("Button", typeof(ButtonBase), typeof(TopmostToggle), new PropertyMetadata());
			ButtonProperty = TopmostToggle.ButtonPropertyKey.DependencyProperty;
		}

		public static readonly DependencyProperty ButtonProperty;

		public static readonly DependencyProperty ShowProperty;

		[Category("BrileTia Metro")]
		[AttachedPropertyBrowsableForType(typeof(MetroWindow))]
		[AttachedPropertyBrowsableForType(typeof(StandaloneMetroWindow))]
		public static bool GetShow(DependencyObject obj) => obj.GetValue<bool>(TopmostToggle.ShowProperty);

		public static void SetShow(DependencyObject obj, bool value) => obj.SetValue(TopmostToggle.ShowProperty, value);

		private static readonly DependencyPropertyKey ButtonPropertyKey;

		private static void ShowProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is MetroWindow mWindow))
			{
				return;
			}

			// Created on demand so that the button always has a collection to join.
			if (mWindow.RightWindowCommands == null)
			{
				mWindow.RightWindowCommands = new WindowCommands();
			}

			if (e.NewValue is bool show && show)
			{

				// Add toggle button
				var topmostButton = new ToggleButton();

				// PropertyChanged writes each click to Topmost immediately, and TwoWay makes the
				// button follow Topmost changes made elsewhere; the path is the name of
				// Window.TopmostProperty.
				var topmostBinding = new Binding(Window.TopmostProperty.Name)
				{
					Source = mWindow,
					Mode = BindingMode.TwoWay,
					UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
				};
				topmostButton.SetBinding(ToggleButton.IsCheckedProperty, topmostBinding);
				topmostButton.ToolTip = StringResourceLoader.Instance.FindString("topmost");
				topmostButton.Content = new PackIconEntypo
				{
					Kind = PackIconEntypoKind.AlignTop
				};
				// Writing through the key is the only way to set this read-only property.
				mWindow.SetValue(TopmostToggle.ButtonPropertyKey, topmostButton);

				mWindow.RightWindowCommands.Items.Add(topmostButton);
			}
			else
			{
				// Looks up the button created when Show was true; if none was created, nothing is
				// removed.
				ButtonBase b = mWindow.GetValue<ButtonBase>(TopmostToggle.ButtonProperty);
				if (b != null)
				{
					mWindow.RightWindowCommands.Items.Remove(b);
				}
			}
		}

	}
}
