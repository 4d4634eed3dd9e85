using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// A file name extension (with the dot) that belongs to a <see cref="WWSFileType"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class WWSFileTypeExtensionAttribute : Attribute
    {
        public WWSFileTypeExtensionAttribute(string extension)
        {
            Extension = extension;
        }

        public string Extension { get; }
    }

    public static class WWSFileTypeHelper
    {
        /// <summary>
        /// The type whose extensions hold the file's extension (case-insensitive), Other when none
        /// does, null without a file name.
        /// </summary>
        public static WWSFileType? TryGetTypeOfFile(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
                return null;
            var extension = Path.GetExtension(fileName);
            return typeof(WWSFileType).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.GetCustomAttributes<WWSFileTypeExtensionAttribute>().Any(a => string.Equals(a.Extension, extension, StringComparison.OrdinalIgnoreCase)))
                .Select(f => (WWSFileType?)f.GetValue(null))
                .FirstOrDefault() ?? WWSFileType.Other;
        }
    }
}
