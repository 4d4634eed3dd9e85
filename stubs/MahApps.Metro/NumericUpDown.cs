// Stand-in for MahApps.Metro, so the program's code compiles and runs; it is not the real library.
// The number box is a plain TextBox whose text is read as a number within Minimum and Maximum.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MahApps.Metro.Controls
{
    [Flags]
    public enum NumericInput
    {
        Numbers = 1,
        Decimal = 2,
        All = Numbers | Decimal
    }

    public class NumericUpDown : TextBox
    {
        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent(nameof(ValueChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<double?>), typeof(NumericUpDown));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(double?), typeof(NumericUpDown),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValueToLimits));

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(NumericUpDown), new PropertyMetadata(double.MinValue, OnLimitChanged));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(NumericUpDown), new PropertyMetadata(double.MaxValue, OnLimitChanged));

        public static readonly DependencyProperty NumericInputModeProperty =
            DependencyProperty.Register(nameof(NumericInputMode), typeof(NumericInput), typeof(NumericUpDown), new PropertyMetadata(NumericInput.All));

        // Set while the text and the value are brought in line, so neither rewrites the other.
        private bool syncing;

        public event RoutedPropertyChangedEventHandler<double?> ValueChanged
        {
            add => AddHandler(ValueChangedEvent, value);
            remove => RemoveHandler(ValueChangedEvent, value);
        }

        public double? Value
        {
            get => (double?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public NumericInput NumericInputMode
        {
            get => (NumericInput)GetValue(NumericInputModeProperty);
            set => SetValue(NumericInputModeProperty, value);
        }

        private static object CoerceValueToLimits(DependencyObject d, object value)
        {
            var box = (NumericUpDown)d;
            return value is double v ? Math.Max(box.Minimum, Math.Min(box.Maximum, v)) : value;
        }

        private static void OnLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (NumericUpDown)d;
            if (!box.syncing)
                box.ShowValue();
            box.RaiseEvent(new RoutedPropertyChangedEventArgs<double?>((double?)e.OldValue, (double?)e.NewValue, ValueChangedEvent));
        }

        private void ShowValue()
        {
            syncing = true;
            Text = Value?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            syncing = false;
        }

        /// <summary>
        /// Empty text is no value; text that is no number, or has decimals where only whole numbers
        /// are allowed, leaves the value as it was.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (syncing)
                return;

            double? number = null;
            if (!string.IsNullOrWhiteSpace(Text))
            {
                if (!double.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out double parsed)
                    || (!NumericInputMode.HasFlag(NumericInput.Decimal) && parsed != Math.Floor(parsed)))
                    return;
                number = parsed;
            }

            syncing = true;
            Value = number;
            syncing = false;
        }

        /// <summary>On leaving, the text shows the value as kept, e.g. cut to the limits.</summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            ShowValue();
        }
    }
}
