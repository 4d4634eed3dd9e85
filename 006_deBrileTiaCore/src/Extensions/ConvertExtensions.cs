using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace de.BrileTia.Core
{
    public static class ConvertExtensions
    {
        public static T ChangeType<T>(this object value) => (T)value.ChangeType(typeof(T));

        /// <summary>
        /// Converts the value to the type (invariant culture): null and DBNull give the type's
        /// default, enums are read from their name or number, Nullable&lt;T&gt; from T, other types through
        /// their conversion operators.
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

            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
            {
                return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            }

            // A type such as Money converts through its own conversion operator: one from the
            // value's type, or else from a number type that the value is first converted to.
            var source = value.GetType();
            var op = target.GetMethods(BindingFlags.Public | BindingFlags.Static).Concat(source.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .Where(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == target)
                .Where(m => m.GetParameters()[0].ParameterType == source || (value is IConvertible && typeof(IConvertible).IsAssignableFrom(m.GetParameters()[0].ParameterType)))
                .OrderBy(m => m.GetParameters()[0].ParameterType == source ? 0 : m.GetParameters()[0].ParameterType == typeof(decimal) ? 1 : 2).FirstOrDefault();
            if (op != null)
            {
                var parameterType = op.GetParameters()[0].ParameterType;
                return op.Invoke(null, new[] { parameterType.IsInstanceOfType(value) ? value : value.ChangeType(parameterType) });
            }

            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }
}
