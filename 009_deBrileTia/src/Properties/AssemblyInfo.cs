using System.Windows;
using System.Windows.Markup;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
[assembly: XmlnsDefinition(de.BrileTia.Printing.Xmlns.XmlNamespace, "de.BrileTia.Printing")]
[assembly: XmlnsDefinition(de.BrileTia.Printing.Xmlns.XmlNamespace, "de.BrileTia.Printing.Controls")]
[assembly: XmlnsPrefix(de.BrileTia.Printing.Xmlns.XmlNamespace, de.BrileTia.Printing.Xmlns.XmlPrefix)]
