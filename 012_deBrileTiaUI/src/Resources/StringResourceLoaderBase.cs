using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;

namespace de.BrileTia.UI.Resources
{
    /// <summary>
    /// Strings of one library by key. Every loader is registered when created, so strings can
    /// also be looked up across all libraries.
    /// </summary>
    public abstract class StringResourceLoaderBase
    {
        private static readonly List<StringResourceLoaderBase> loaders = new List<StringResourceLoaderBase>();

        protected StringResourceLoaderBase()
        {
            lock (loaders)
            {
                loaders.Add(this);
            }
        }

        /// <summary>
        /// The loader's strings by key.
        /// </summary>
        protected abstract IDictionary Strings { get; }

        /// <summary>
        /// The value, or with arguments the value as format, e.g. "{0} of {1}"; null args or none
        /// leave it unformatted.
        /// </summary>
        public static string Format(string format, params object[] args)
        {
            return format == null || args == null || args.Length == 0 ? format : string.Format(CultureInfo.CurrentCulture, format, args);
        }

        public static bool TryFindStringInAll(string key, out string value)
        {
            lock (loaders)
            {
                foreach (var loader in loaders)
                {
                    if (loader.TryFindString(key, out value))
                    {
                        return true;
                    }
                }
            }
            value = null;
            return false;
        }

        /// <summary>
        /// Copies the loader's strings into the element's resources, for its DynamicResource
        /// references.
        /// </summary>
        public void AddResourceStrings(FrameworkElement element)
        {
            foreach (DictionaryEntry entry in this.Strings)
            {
                element.Resources[entry.Key] = entry.Value;
            }
        }

        /// <summary>
        /// The string under the key, formatted with the arguments; the key itself when the loader
        /// has no such string.
        /// </summary>
        public string FindString(string key, params object[] args)
        {
            return Format(this.TryFindString(key, out var value) ? value : key, args);
        }

        public bool TryFindString(string key, out string value)
        {
            var strings = this.Strings;
            value = key != null && strings != null && strings.Contains(key) ? strings[key]?.ToString() : null;
            return value != null;
        }
    }
}
