using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using de.BrileTia.Core.Text;

namespace de.BrileTia.Core
{
    public static class TextExtensions
    {
        /// <summary>
        /// Writes the text count times; nothing for a count of 0 or less.
        /// </summary>
        public static void WriteRepeat(this TextWriter writer, int count, string text)
        {
            for (int i = 0; i < count; i++)
            {
                writer.Write(text);
            }
        }

        /// <summary>
        /// Writes count tabs.
        /// </summary>
        public static void WriteIndents(this TextWriter writer, int count) => writer.WriteRepeat(count, "\t");

        /// <summary>
        /// Writes the values with the separator between them.
        /// </summary>
        public static void Join<T>(this TextWriter writer, IEnumerable<T> values, string seperator, Func<T, string> select)
            => JoinHelper.Join(values, () => writer.Write(seperator), value => writer.Write(select(value)));

        /// <summary>
        /// Appends the values with the separator between them.
        /// </summary>
        public static StringBuilder Join<T>(this StringBuilder sb, string seperator, IEnumerable<T> values) => sb.Join(seperator, values, value => value);

        public static StringBuilder Join<T, TOut>(this StringBuilder sb, string seperator, IEnumerable<T> values, Func<T, TOut> select)
        {
            JoinHelper.Join(values, () => sb.Append(seperator), value => sb.Append(select(value)));
            return sb;
        }

        /// <summary>
        /// The text cut to maxLength characters; null stays null.
        /// </summary>
        /// <summary>
        /// True for null, an empty text or one of only white space.
        /// </summary>
        public static bool IsNullOrWhiteSpace(this string text) => string.IsNullOrWhiteSpace(text);

        public static string ClampStringLength(this string text, int maxLength) => text == null || text.Length <= maxLength ? text : text.Substring(0, maxLength);
    }
}
