/*
 * Flattens text for one-line display by removing line breaks and tabs, then truncating it to
 * MaxStringLength characters with an ellipsis.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace de.BrileTia.WELDELIO.WWS.GUI.Converter
{
    internal class MultiLineTextToSingleLineTextConverter : IValueConverter
    {
        public int MaxStringLength { get; set; } = 120;

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Example: "a\r\n\tb" becomes "a b". Carriage returns and tabs are dropped, newlines
            // become spaces, and a null value stays null.
            var str = value?.ToString()?.Replace("\r", "")?.Replace("\t", "")?.Replace('\n', ' ')?.Trim();
            // With the default of 120, a 130-character result keeps 120 characters and adds "...",
            // giving 123 characters.
            if (str != null && str.Length > MaxStringLength)
                str = str.Substring(0, MaxStringLength) + "...";
            return str;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IValueConverter Members
    }
}
