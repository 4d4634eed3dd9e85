using System;
using System.Globalization;
using System.Windows.Data;

namespace de.BrileTia.UI.Converter
{
    /// <summary>
    /// Base of the value converters, with one shared <see cref="Instance"/> per converter type.
    /// Converting back is not supported unless a converter overrides it.
    /// </summary>
    public abstract class LSValueConverter<T> : IValueConverter where T : LSValueConverter<T>, new()
    {
        private static T _Instance;

        public static T Instance => _Instance ?? (_Instance = new T());

        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True and false as the given texts.
    /// </summary>
    public class BoolToStringConverter : LSValueConverter<BoolToStringConverter>
    {
        public string FalseString { get; set; }
        public string TrueString { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b ? (b ? this.TrueString : this.FalseString) : null;
        }
    }

    /// <summary>
    /// A date as short date, or in the format given as parameter; null as empty text.
    /// </summary>
    public class NullableDateTimeToStringConverter : LSValueConverter<NullableDateTimeToStringConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime date ? date.ToString(parameter as string ?? "d", CultureInfo.CurrentCulture) : string.Empty;
        }
    }

    /// <summary>
    /// A number with two decimals; null as empty text.
    /// </summary>
    public class NullableDecimalToStringConverter : LSValueConverter<NullableDecimalToStringConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IFormattable number ? number.ToString(parameter as string ?? "N2", CultureInfo.CurrentCulture) : string.Empty;
        }
    }

    /// <summary>
    /// An amount of money in the currency format; null as empty text.
    /// </summary>
    public class NullableMoneyToStringConverter : LSValueConverter<NullableMoneyToStringConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IFormattable money ? money.ToString("C", CultureInfo.CurrentCulture) : string.Empty;
        }
    }

    /// <summary>
    /// An enum value as its (localized) description.
    /// </summary>
    public class EnumValueToStringConverter : LSValueConverter<EnumValueToStringConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Enum e ? e.GetDescription() : value?.ToString();
        }
    }

    /// <summary>
    /// Text on one line: line breaks become spaces.
    /// </summary>
    public class MultilineStringToSingleLineStringConverter : LSValueConverter<MultilineStringToSingleLineStringConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString().Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
        }
    }

    /// <summary>
    /// The entry of a list at the index given as parameter; null when the list is shorter.
    /// </summary>
    public class ListEntryToValueConverter : LSValueConverter<ListEntryToValueConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index = System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
            return value is System.Collections.IList list && index >= 0 && index < list.Count ? list[index] : null;
        }
    }
}
