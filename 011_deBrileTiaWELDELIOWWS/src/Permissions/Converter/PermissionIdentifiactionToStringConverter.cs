/*
 * Shows a 64-bit permission identifier as its high and low 32-bit halves, each zero-padded to ten
 * digits; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace de.BrileTia.WELDELIO.WWS.Permissions.Converter
{
    class PermissionIdentifiactionToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var ul = (ulong)value;
            uint h = (uint)(ul >> 32);
            uint l = (uint)ul;
            // For example, 4294967298 (2^32 + 2) gives h = 1 and l = 2, shown as "0000000001 |
            // 0000000002"; ten digits fit any uint.
            return h.ToString().PadLeft(10, '0') + " | " + 
                   l.ToString().PadLeft(10, '0');
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
