using System.ComponentModel;
using de.BrileTia.UI.Resources;

namespace de.BrileTia.UI
{
    /// <summary>
    /// Description read from the application's strings under the key, at the time it is read.
    /// </summary>
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        public LocalizedDescriptionAttribute(string key)
        {
            this.Key = key;
        }

        public string Key { get; }

        public override string Description => AppEx.AppFindString(this.Key);
    }

    /// <summary>
    /// Description read under the key from the string loaders of the libraries; the key itself when
    /// none holds it.
    /// </summary>
    public class LocalizedStringLoaderDescriptionAttribute : DescriptionAttribute
    {
        public LocalizedStringLoaderDescriptionAttribute(string key)
        {
            this.Key = key;
        }

        public string Key { get; }

        public override string Description => StringResourceLoaderBase.TryFindStringInAll(this.Key, out var value) ? value : this.Key;
    }
}
