using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using de.BrileTia.Core;

namespace de.BrileTia.UI.UIAction
{
    /// <summary>
    /// One instance of each class in the loaded assemblies that derives from T and can be made
    /// without parameters, e.g. all readers of a file format; found on first use.
    /// </summary>
    public static class UIActions<T>
    {
        private static ReadOnlyCollection<T> _All;

        public static ReadOnlyCollection<T> All
        {
            get
            {
                if (_All == null)
                {
                    var all = new List<T>();
                    AppDomain.CurrentDomain.EnumerateAllTypes((assembly, type) =>
                    {
                        if (typeof(T).IsAssignableFrom(type) && type.CanBeConstructedWithoutParameters())
                        {
                            all.Add(type.CreateInstance<T>());
                        }
                        return true;
                    }, ErrorHandling.LoggingOnly);
                    _All = all.AsReadOnly();
                }
                return _All;
            }
        }
    }
}
