using System;
using System.Reflection;

namespace de.BrileTia.Core
{
    public static class AttributeExtensions
    {
        /// <summary>
        /// False, with a null result, when the member carries no attribute of that type.
        /// </summary>
        public static bool TryGetAttribute<T>(this ICustomAttributeProvider member, out T attribute) where T : Attribute
        {
            var attributes = member.GetCustomAttributes(typeof(T), true);
            attribute = attributes.Length > 0 ? (T)attributes[0] : null;
            return attribute != null;
        }
    }
}
