using System.Reflection;
using de.BrileTia.UI.Resources;

namespace de.BrileTia.Metro
{
	/// <summary>
	/// Localised strings of this assembly, falling back to "de-de".
	/// </summary>
	internal sealed class StringResourceLoader : DictionaryResourceLoaderBase
	{
		public static readonly StringResourceLoader Instance = new StringResourceLoader();

		private StringResourceLoader() : base(Assembly.GetExecutingAssembly(), "/Resources/Langs/", "Strings_", null, "de-de")
		{
		}
	}
}
