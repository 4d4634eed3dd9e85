/*
 * Builds a text listing of the print data model, computed once and then cached. The listing covers
 * every concrete, non-generic MappableWWSObject type in the assembly that holds PrintAngebot,
 * sorted by name. Under each type, its readable properties are listed by name with their types.
 * The listing recurses into properties typed as mappable objects, interfaces, or List elements,
 * indenting deeper for each level. A stack of the types on the current path stops a type from
 * being expanded again inside itself.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class PrintObjectsPropertiesViewerViewModel : NotifyBase
    {
        private string _Data;

        public string Data
        {
            get
            {
                if (_Data == null)
                {
                    StringBuilder sb = new StringBuilder();

                    foreach (var type in typeof(PrintAngebot).Assembly.GetTypes().OrderBy((i) => { return i.Name; }))
                    {
                        if (typeof(MappableWWSObject).IsAssignableFrom(type) && !type.IsAbstract && !type.IsGenericType)
                        {
                            sb.AppendLine(type.Name);
                            // Each root type starts with an empty path, so a type can appear again
                            // under a different root.
                            Stack<System.Type> addedTypes = new Stack<System.Type>();
                            AppendTypeProperties(type, sb, 1, addedTypes);
                            sb.AppendLine();
                        }
                    }

                    _Data = sb.ToString();
                }
                return _Data;
            }
        }

        private static void AppendTypeProperties(System.Type type, StringBuilder sb, int indent, Stack<System.Type> addedTypes)
        {
            addedTypes.Push(type);

            foreach (var property in GetProperties(type).Values.OrderBy((i) => { return i.Name; }))
            {
                // A property whose type is already on the path is left out entirely, not even
                // named, which ends cycles such as a child property pointing back to its parent.
                if (addedTypes.Contains(property.PropertyType))
                {
                    continue;
                }

                // Two spaces per level, so the top-level properties (indent 1) get two spaces and
                // their nested properties get four.
                sb.Append(' ', indent * 2);
                sb.Append(property.Name);
                sb.Append(" (");
                sb.Append(property.PropertyType);
                sb.AppendLine(")");

                System.Type subType = null;

                if (typeof(MappableWWSObject).IsAssignableFrom(property.PropertyType))
                {
                    subType = property.PropertyType;
                }
                else if (property.PropertyType.IsInterface)
                {
                    subType = property.PropertyType;
                }
                else if (property.PropertyType.IsGenericType)
                {
                    System.Type subType2 = property.PropertyType.GetGenericTypeDefinition();

                    // This holds for List<> itself, so only List properties are expanded, and
                    // those by their element type.
                    if (typeof(List<>).IsAssignableFrom(subType2))
                    {
                        subType = property.PropertyType.GetGenericArguments()[0];
                    }
                }

                if (subType != null && !addedTypes.Contains(subType))
                {
                    AppendTypeProperties(subType, sb, indent + 1, addedTypes);
                }
            }

            // Popping on the way out keeps the path exact, so sibling properties can still expand
            // this type.
            addedTypes.Pop();
        }

        /// <summary>
        /// Walks from the type up through its base types, stopping before object. Only readable
        /// properties are collected, keyed by name. The first one seen wins, so each name appears
        /// once even when several levels report it.
        /// </summary>
        private static Dictionary<string, PropertyInfo> GetProperties(System.Type type)
        {
            var properties = new Dictionary<string, PropertyInfo>();

            for (; type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (var property in type.GetProperties())
                {
                    if (property.CanRead && !properties.ContainsKey(property.Name))
                    {
                        properties.Add(property.Name, property);
                    }
                }
            }

            return properties;
        }
    }
}
