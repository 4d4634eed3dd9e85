using System.Windows;
using System.Windows.Markup;
using de.BrileTia.WELDELIO.WWS.Xaml;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
[assembly: XmlnsDefinition(Xmlns.XmlNamespacePrinting, "de.BrileTia.WELDELIO.WWS.Printing")]
[assembly: XmlnsDefinition(Xmlns.XmlNamespacePrinting, "de.BrileTia.WELDELIO.WWS.Printing.Controls")]
[assembly: XmlnsDefinition(Xmlns.XmlNamespacePrinting, "de.BrileTia.WELDELIO.WWS.Printing.Converter")]
[assembly: XmlnsDefinition(Xmlns.XmlNamespacePrinting, "de.BrileTia.WELDELIO.WWS.Printing.PrintObjects")]
[assembly: XmlnsPrefix(Xmlns.XmlNamespacePrinting, Xmlns.XmlPrefixPrinting)]
