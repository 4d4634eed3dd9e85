using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace de.BrileTia.Core
{
    public static class ReflectionExtensions
    {
        /// <summary>
        /// Calls the callback for each type of each loaded assembly until it returns false. A type
        /// that cannot be loaded throws with <see cref="ErrorHandling.Throw"/>; otherwise it is
        /// traced and the assembly's other types are still visited.
        /// </summary>
        public static void EnumerateAllTypes(this AppDomain domain, Func<Assembly, Type, bool> callback, ErrorHandling errorHandling = ErrorHandling.Throw)
        {
            foreach (var assembly in domain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex) when (errorHandling != ErrorHandling.Throw)
                {
                    Trace.TraceWarning("Types of " + assembly.FullName + " not loaded: " + ex.Message);
                    types = ex.Types.Where(type => type != null).ToArray();
                }

                foreach (var type in types)
                {
                    if (!callback(assembly, type))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// True for a non-abstract class or struct with a public parameterless constructor.
        /// </summary>
        public static bool CanBeConstructedWithoutParameters(this Type type)
            => !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters && (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null);

        /// <summary>
        /// True when the type is, implements or derives from the given interface.
        /// </summary>
        public static bool ImplementsInterface(this Type type, Type interfaceType) => interfaceType.IsAssignableFrom(type);

        public static T CreateInstance<T>(this Type type) => (T)Activator.CreateInstance(type);

        /// <summary>
        /// default(type): null for reference types.
        /// </summary>
        public static object GetDefaultValue(this Type type) => type.IsValueType ? Activator.CreateInstance(type) : null;

        /// <summary>
        /// Sets each public writable property of target to the value of the readable property of
        /// source with the same name and type.
        /// </summary>
        public static void UpdateProperties(this object target, object source)
        {
            foreach (var property in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                var from = source.GetType().GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance);
                if (from != null && from.CanRead && from.PropertyType == property.PropertyType && from.GetIndexParameters().Length == 0)
                {
                    property.SetValue(target, from.GetValue(source));
                }
            }
        }
    }
}
