using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace de.BrileTia.WELDELIO.WWS.Printing.Converter
{
    /// <summary>
    /// this converter will convert the given int value (days) to the current datetime plus these days
    /// </summary>
    public class DateTimeNowAddDaysConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-int value, including null or a long, counts as 0 days and gives the current
            // time.
            var days = (value is int) ? (int) value : 0;

            // we will add the given amount of days to the date and return it
            return DateTime.Now.AddDays(days);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; binding back to the source fails.
            throw new NotSupportedException();
        }
    }
}
