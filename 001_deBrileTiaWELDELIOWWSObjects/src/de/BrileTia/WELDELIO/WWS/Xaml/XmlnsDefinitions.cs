using System.Windows.Markup;
using de.BrileTia.WELDELIO.WWS.Xaml;

// Print forms loaded from the database name the records through this XML namespace.
[assembly: XmlnsDefinition(Xmlns.XmlNamespaceObjects, "de.BrileTia.WELDELIO.WWS.Objects")]
[assembly: XmlnsDefinition(Xmlns.XmlNamespaceObjects, "de.BrileTia.WELDELIO.WWS.Objects.Permissions")]
[assembly: XmlnsPrefix(Xmlns.XmlNamespaceObjects, Xmlns.XmlPrefixObjects)]
