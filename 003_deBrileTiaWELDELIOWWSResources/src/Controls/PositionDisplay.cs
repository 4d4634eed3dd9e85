/*
 * A WPF control that shows an item position as text. A change to Position or ParentPosition runs
 * one shared callback, which rebuilds the read-only FormattedText through
 * PositionFormatter.Format. The control's style, found through its own default style key, can then
 * display that text. ForeignPosition is stored but triggers no rebuild.
 */
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Resources.Controls
{
	public class PositionDisplay : Control
	{
		public static readonly DependencyProperty ForeignPositionProperty = DependencyProperty.RegisterAttached(nameof(ForeignPosition), typeof(string), typeof(PositionDisplay), new PropertyMetadata());
		public static readonly DependencyProperty ParentPositionProperty = DependencyProperty.RegisterAttached(nameof(ParentPosition), typeof(PositionBase), typeof(PositionDisplay), new PropertyMetadata(PropertyChangedCallback));
        /// <summary>
        /// Assigned in the static constructor from the private key, so outside code can read
        /// FormattedText but only the control can set it.
        /// </summary>
        public static readonly DependencyProperty FormattedTextProperty;
        public static readonly DependencyProperty PositionProperty = DependencyProperty.RegisterAttached(nameof(Position), typeof(int), typeof(PositionDisplay), new PropertyMetadata(PropertyChangedCallback));
		private static readonly DependencyPropertyKey FormattedTextPropertyKey = DependencyProperty.RegisterReadOnly(nameof(FormattedText), typeof(string), typeof(PositionDisplay), new PropertyMetadata());

        static PositionDisplay()
		{
            // Makes WPF look up this control's default style by its own type instead of using
            // Control's style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PositionDisplay), new FrameworkPropertyMetadata(typeof(PositionDisplay)));
			// Static field initializers run before this body, so the key is already registered
			// when it is read here.
			FormattedTextProperty = FormattedTextPropertyKey.DependencyProperty;
		}

		[System.ComponentModel.Category(WeldelioCategory.Position)]
		public string ForeignPosition
		{
			get => (string)GetValue(ForeignPositionProperty);
			set => SetValue(ForeignPositionProperty, value);
		}

		public string FormattedText
		{
			get => (string)GetValue(FormattedTextProperty);
			protected set => SetValue(FormattedTextPropertyKey, value);
		}

		[System.ComponentModel.Category(WeldelioCategory.Position)]
		public PositionBase ParentPosition
		{
			get => (PositionBase)GetValue(ParentPositionProperty);
			set => SetValue(ParentPositionProperty, value);
		}

		[System.ComponentModel.Category(WeldelioCategory.Position)]
		public int Position
		{
			get => (int)GetValue(PositionProperty);
			set => SetValue(PositionProperty, value);
		}

		private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Position and ParentPosition share this callback, and a sender of any other type is
			// ignored.
			if (!(d is PositionDisplay positionDisplay))
				return;

			// In the designer, when no position format setting is available, a fixed sample string
			// is shown and the formatter is not called.
			if (d.IsInDesignMode())
				if (LocalApplicationSettings.Current?.ItemHandeling?.PositionStringFormat == null)
				{
					positionDisplay.FormattedText = "1235.56";
					return;
				}

            // Both values are read afresh, so a change to either one gives text built from the
            // current pair.
            positionDisplay.FormattedText = PositionFormatter.Format(positionDisplay.Position, positionDisplay.ParentPosition);
        }
	}
}
