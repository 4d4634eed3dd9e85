namespace de.BrileTia.Core.IO
{
    public static class EscapeExtensions
    {
        /// <summary>
        /// The text as one CSV cell: text holding the separator, a quote or a line break is quoted,
        /// with its quotes doubled; other text, and null, is returned as it is.
        /// </summary>
        public static string Escape(this string text, char separator) =>
            text != null && text.IndexOfAny(new[] { separator, '"', '\r', '\n' }) >= 0 ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
    }
}
