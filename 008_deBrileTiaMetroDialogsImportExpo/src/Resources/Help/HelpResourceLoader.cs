using de.BrileTia.UI.Resources;
namespace de.BrileTia.Metro.Dialogs.ImportExport.Resources.Help
{
	/// <summary>
    /// The class to load the help resources
    /// </summary>
    class HelpResourceLoader : DictionaryResourceLoaderBase
	{
        /// <summary>
        /// Private constructor
        /// </summary>
        private HelpResourceLoader() : base(typeof(HelpResourceLoader).Assembly, "/Resources/Help/", "Help_", null,"de-de" )
        {
        }
        /// <summary>
        /// The one-and-only instance of this loader
        /// </summary>
        public static readonly HelpResourceLoader Instance = new HelpResourceLoader();
	}
}
