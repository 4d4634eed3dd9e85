/*
 * Multi-binding converter that reports whether an address is a person's main address. It expects
 * exactly two values, a Person and a PersonenAdresseBase.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Converter
{
    internal class IsMainAddressConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2)
                throw new ArgumentOutOfRangeException(nameof(values), "Array needs to have two elements!");

            // A missing or unresolved binding value yields false instead of an error, so the check
            // stays quiet until both values exist. A value of the wrong type still throws.
            if (values[0] == null || values[1] == null
                || values[0] == System.Windows.DependencyProperty.UnsetValue
                || values[1] == System.Windows.DependencyProperty.UnsetValue)
                return false;

            if (!(values[0] is Person pers))
                throw new ArgumentException($"{nameof(values)}[0] is not of type {typeof(Person)}!");

            if (!(values[1] is PersonenAdresseBase addr))
                throw new ArgumentException($"{nameof(values)}[1] is not of type {typeof(PersonenAdresseBase)}!");

            // True only when the person's Standartadresse holds the same ID as the given address.
            return pers.Standartadresse == addr.ID;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
