using de.BrileTia.UI.Resources;
using System.Reflection;

namespace de.BrileTia.Printing
{
    /// <summary>
    /// Localised strings of this assembly, falling back to "de-de".
    /// </summary>
    sealed class StringResourceLoader : DictionaryResourceLoaderBase
    {
        public static readonly StringResourceLoader Instance = new StringResourceLoader();

        public StringResourceLoader() : base(Assembly.GetExecutingAssembly(), "/Resources/Langs/", "Strings_", null, "de-de")
        {
        }
    }
}
