/*
 * Constants giving the XAML namespace and the prefix for this library's types.
 */
namespace de.BrileTia.Core.UI
{
    public static class Xmlns
    {
        public const string XmlNamespace = @"http://ui.example/winfx/xaml/";
        public const string XmlPrefix = @"ls";
        private const byte Net45XmlDocClassRemarkDummyField = 0;
    }
}
