using System;
using System.ComponentModel;
using System.Reflection;

namespace de.BrileTia.UI
{
    public static class EnumExtension
    {
        /// <summary>
        /// The text of the value's Description attribute (localized for the Localized... ones);
        /// the value's name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            if (value == null)
            {
                return null;
            }
            FieldInfo field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }
    }
}
