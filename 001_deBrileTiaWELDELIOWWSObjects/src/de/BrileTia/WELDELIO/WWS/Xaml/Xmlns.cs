/*
 * Holds XAML namespace URIs and their prefix strings as const values, which can be used where
 * compile-time constants are required, such as attribute arguments.
 */
namespace de.BrileTia.WELDELIO.WWS.Xaml
{
    using System.ComponentModel;

    public static class Xmlns
    {
        /// <summary>
        /// The attribute hides this constant from editor completion, but it stays public; each
        /// namespace below extends this root with its own subpath.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string RootXmlNamespace = @"http://ui.vendor.example/winfx/xaml/weldelio/";

        public const string XmlNamespaceObjects = @"http://ui.vendor.example/winfx/xaml/weldelio/objects/";
        public const string XmlNamespacePrinting = @"http://ui.vendor.example/winfx/xaml/weldelio/printing/";
        public const string XmlNamespaceResources = @"http://ui.vendor.example/winfx/xaml/weldelio/resource/";
        /// <summary>
        /// Each prefix pairs with the namespace constant that ends in the same word.
        /// </summary>
        public const string XmlPrefixObjects = @"lsWeldelioObj";
        public const string XmlPrefixPrinting = @"lsWeldelioPrint";
        public const string XmlPrefixResources = @"lsWeldelioResc";
    }
}
