using System;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Eingabedialog für einen Betrag
    /// </summary>
    internal partial class EnterAmount : MetroWindow
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        /// <param name="min"><see langword="null"/>-value or minimum for amount</param>
        /// <param name="max"><see langword="null"/>-value or maximum for amount</param>
        /// <param name="value">startup value</param>
        /// <param name="allowdecimal">Allow decimals in input</param>
        private EnterAmount(double? min, double? max, double? value, bool allowdecimal)
            : base()
        {
            // Turns the optional parameters into control settings.
            InitializeComponent();

            // A null bound means no limit, which maps to the full double range.
            numberInput.Minimum = min ?? double.MinValue;
            numberInput.Maximum = max ?? double.MaxValue;

            // A null start value leaves the input empty instead of showing zero.
            if (value is not null)
                numberInput.Value = value;

            // Decimal mode allows fractional input, while Numbers restricts input to whole
            // numbers.
            numberInput.NumericInputMode = allowdecimal ? MahApps.Metro.Controls.NumericInput.Decimal : MahApps.Metro.Controls.NumericInput.Numbers;
        }

        /// <summary>
        /// Result of the dialog
        /// </summary>
        public double Amount => numberInput.Value.Value;

        /// <summary>
        /// Enter an amount
        /// </summary>
        /// <param name="min"><see langword="null"/>-value or minimum for amount</param>
        /// <param name="max"><see langword="null"/>-value or maximum for amount</param>
        /// <param name="value">startup value</param>
        /// <param name="allowdecimal">Allow decimals in input</param>
        /// <returns><see langword="double"/> or <see langword="null"/></returns>
        public static double? Enter(double? min, double? max, double? value, bool allowdecimal)
        {
            // Returns null when the dialog is cancelled or closed. Amount is read only after an
            // accepted dialog.
            var d = new EnterAmount(min, max, value, allowdecimal);
            return d.ShowDialog() == true ? d.Amount : null;
        }

        /// <summary>
        /// Cancel the dialog, when cancel button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Focus InputControl as soon as possible.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Focuses the input once the window is loaded, so the user can type straight away.
            ControlzEx.KeyboardNavigationEx.Focus(numberInput);
        }

        /// <summary>
        /// Select everything when entered
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NumberInput_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting everything on focus means typing replaces the start value instead of
            // appending to it.
            numberInput.SelectAll();
        }

        /// <summary>
        /// Allow only non-blank input
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NumberInput_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            // OK is disabled while the input is empty. Since Enter reads Amount only after OK,
            // this keeps Value.Value from being read on an empty input.
            ok.IsEnabled = e?.NewValue != null;
        }

        /// <summary>
        /// Accept the dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
