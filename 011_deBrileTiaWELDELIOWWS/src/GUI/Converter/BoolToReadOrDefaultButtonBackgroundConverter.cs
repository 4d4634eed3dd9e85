/*
 * Picks a button background brush from application resources according to a bool: a null or false
 * value gives the flat MahApps button background, and true gives the "LightRed" resource.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace de.BrileTia.WELDELIO.WWS.GUI.Converter
{
    internal class BoolToReadOrDefaultButtonBackgroundConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Null is treated like false, so an unset binding shows the default background. The
        /// conversion is one-way; ConvertBack throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value == null || (bool) value == false
            ? Application.Current.FindResource("MahApps.Brushes.Button.Flat.Background")
            : Application.Current.FindResource("LightRed");

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();

        #endregion IValueConverter Members
    }
}
