using System;
using System.Globalization;

namespace de.BrileTia.Core
{
    public static class ConvertExtensions
    {
        public static T ChangeType<T>(this object value) => (T)value.ChangeType(typeof(T));

        /// <summary>
        /// Converts the value to the type (invariant culture): null and DBNull give the type's
        /// default, enums are read from their name or number, Nullable&lt;T&gt; from T.
        /// </summary>
        public static object ChangeType(this object value, Type type)
        {
            if (value == null || value is DBNull)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            var target = Nullable.GetUnderlyingType(type) ?? type;

            if (target.IsInstanceOfType(value))
            {
                return value;
            }

            if (target.IsEnum)
            {
                return value is string name ? Enum.Parse(target, name, true) : Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
            }

            if (target == typeof(Guid))
            {
                return value is byte[] bytes ? new Guid(bytes) : Guid.Parse(value.ToString());
            }

            if (target == typeof(TimeSpan) && value is string text)
            {
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            }

            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }
}
