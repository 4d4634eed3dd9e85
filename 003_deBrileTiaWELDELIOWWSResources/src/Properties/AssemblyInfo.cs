using System.Windows;
using System.Windows.Markup;
using de.BrileTia.WELDELIO.WWS.Xaml;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
[assembly: XmlnsDefinition(Xmlns.XmlNamespaceResources, "de.BrileTia.WELDELIO.WWS.Resources")]
[assembly: XmlnsDefinition(Xmlns.XmlNamespaceResources, "de.BrileTia.WELDELIO.WWS.Resources.Controls")]
[assembly: XmlnsPrefix(Xmlns.XmlNamespaceResources, Xmlns.XmlPrefixResources)]
