using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Windows;

namespace de.BrileTia.UI.Resources
{
    /// <summary>
    /// Strings from a XAML resource dictionary of the assembly, e.g. path "/Resources/Langs/",
    /// prefix "Strings_" and culture "de-de" give /Resources/Langs/Strings_de-de.xaml. The
    /// dictionary of the culture is read on first use, else the one of the default culture.
    /// </summary>
    public abstract class DictionaryResourceLoaderBase : StringResourceLoaderBase
    {
        private readonly Assembly assembly;
        private readonly CultureInfo culture;
        private readonly string defaultCulture;
        private readonly string path;
        private readonly string prefix;
        private readonly object sync = new object();
        private Hashtable strings;

        protected DictionaryResourceLoaderBase(Assembly assembly, string path, string prefix, CultureInfo culture, string defaultCulture)
        {
            this.assembly = assembly;
            this.path = path;
            this.prefix = prefix;
            this.culture = culture;
            this.defaultCulture = defaultCulture;
        }

        protected override IDictionary Strings
        {
            get
            {
                lock (this.sync)
                {
                    if (this.strings == null)
                    {
                        this.strings = new Hashtable();
                        var dictionary = this.TryLoad((this.culture ?? CultureInfo.CurrentUICulture).Name.ToLowerInvariant()) ?? this.TryLoad(this.defaultCulture);
                        if (dictionary != null)
                        {
                            foreach (DictionaryEntry entry in dictionary)
                            {
                                this.strings[entry.Key] = entry.Value;
                            }
                        }
                    }
                    return this.strings;
                }
            }
        }

        private ResourceDictionary TryLoad(string cultureName)
        {
            try
            {
                // A culture without its own dictionary fails here and the default one is taken.
                return new ResourceDictionary { Source = new Uri("pack://application:,,,/" + this.assembly.GetName().Name + ";component" + this.path + this.prefix + cultureName + ".xaml") };
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
