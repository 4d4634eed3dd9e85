/*
 * Attached property that, when set to true on a framework element, makes releasing the Space key
 * open QuickView for the element's selected item or data context.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using de.BrileTia.Metro.Dialogs;

namespace de.BrileTia.Metro.Helper
{
	public class QuickViewHelper
	{
		[AttachedPropertyBrowsableForType(typeof(UIElement))]
		[AttachedPropertyBrowsableForType(typeof(ListView))]
		[AttachedPropertyBrowsableForType(typeof(ListBox))]
		[Category("BrileTia Metro")]
		public static Boolean GetEnableQuickView(DependencyObject obj)
		{
			return (Boolean)obj.GetValue(EnableQuickViewProperty);
		}

		public static void SetEnableQuickView(DependencyObject obj, Boolean value)
		{
			obj.SetValue(EnableQuickViewProperty, value);
		}

		public static readonly DependencyProperty EnableQuickViewProperty =
			DependencyProperty.RegisterAttached("EnableQuickView", typeof(Boolean), typeof(QuickViewHelper), new PropertyMetadata(false, EnableQuickViewChanged_Callback));

		private static void EnableQuickViewChanged_Callback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Only framework elements get the KeyUp handler; other objects keep the value but gain
			// no behavior. The handler is removed before a true value adds it again, so an element
			// never holds more than one subscription, and false simply detaches it.
			if (!(d is FrameworkElement fe))
			{
				return;
			}
			//Remove old handler
			fe.KeyUp -= EnableQuickViewElement_KeyUp;
			//Add hanlder if needed
			if (e.NewValue is Boolean active && active)
			{
				fe.KeyUp += EnableQuickViewElement_KeyUp;
			}
		}

		private static void EnableQuickViewElement_KeyUp(Object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space)
			{
				if (!(sender is FrameworkElement fe))
				{
					return;
				}

				Object o = null;
				// Selectors such as ListBox and ListView pass their current selection, which is
				// null when nothing is selected; other elements pass their DataContext. KeyUp
				// bubbles, so a Space released in a child element also arrives here, with the
				// attached element as sender.
				if (fe is Selector l)
				{
					o = l.SelectedItem;
				}
				else
				{
					o = fe.DataContext;
				}
				QuickView.Show(o);
			}
		}
	}

}
