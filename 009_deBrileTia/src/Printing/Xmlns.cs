/*
 * Constants for the XAML namespace URI and its suggested prefix.
 */
using System.Windows;

namespace de.BrileTia.Printing
{
    public static class Xmlns
    {
        public const string XmlNamespace = "http://ui.printing.example/winfx/xaml/print/";
        public const string XmlPrefix = "lsp";
    }
}
