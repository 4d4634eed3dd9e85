/*
 * Turns a Type, or the runtime type of any other value, into a short display name for bindings.
 */
using de.BrileTia.UI.Converter;
using System;
using System.Globalization;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    class TypeToStringConverter : LSValueConverter<TypeToStringConverter>
    {
        public static readonly TypeToStringConverter Instace = new TypeToStringConverter();

        public string Convert(Type type)
        {
            if (type == null)
                return null;
            // Nullable types show their underlying name plus "?", so int? becomes "Int32?". Other
            // types give Name alone, and null gives null.
            Type nullableType = Nullable.GetUnderlyingType(type);
            if (nullableType != null)
            {
                return nullableType.Name + "?";
            }
            return type.Name;
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Type type = value as Type;
            if (type == null)
                type = value?.GetType();
            return Convert(type);
        }
    }
}
