/*
 * Builds a readable label for a reflection member, for example "Type System.String". The public
 * extension method allocates a StringBuilder and the internal method appends the member kind and
 * name to it, so other code can write into a builder it already holds.
 */
using System;
using System.Reflection;
using System.Text;

namespace de.BrileTia.Core.Diagnostics {
    public static class MemberHelper {

        public static string GetMemberTypeAndFullNameAsString(this MemberInfo memberInfo) {
            StringBuilder buffer = new StringBuilder();

            AddMemberTypeAndFullName(memberInfo, buffer);

            return buffer.ToString();
        }

        /// <summary>
        /// Types print their full name; properties, fields, methods and events print the declaring
        /// type's full name, a dot and the member name, and methods add their parameter type names
        /// in parentheses. Any other member falls back to its runtime class name and Name.
        /// DeclaringType must be non-null in the non-Type branches.
        /// </summary>
        internal static void AddMemberTypeAndFullName(MemberInfo memberInfo, StringBuilder sb) {
            if (memberInfo is Type type) {
                sb.Append("Type ");
                sb.Append(type.FullName);
            } else if (memberInfo is PropertyInfo pi) {
                sb.Append("Property ");
                sb.Append(pi.DeclaringType.FullName);
                sb.Append('.');
                sb.Append(pi.Name);
            } else if (memberInfo is FieldInfo field) {
                sb.Append("Field ");
                sb.Append(field.DeclaringType.FullName);
                sb.Append('.');
                sb.Append(field.Name);
            } else if (memberInfo is MethodInfo mi) {
                sb.Append("Method ");
                sb.Append(mi.DeclaringType.FullName);
                sb.Append('.');
                sb.Append(mi.Name);
                sb.Append('(');
                sb.Join(", ", mi.GetParameters(), mp => mp.ParameterType.FullName);
                sb.Append(')');
            } else if (memberInfo is EventInfo ei) {
                sb.Append("Field ");
                sb.Append(ei.DeclaringType.FullName);
                sb.Append('.');
                sb.Append(ei.Name);
            } else {
                sb.Append(memberInfo.GetType().Name);
                sb.Append(' ');
                sb.Append(memberInfo.Name);
            }
        }
    }
}
