using de.BrileTia.Core;
using de.BrileTia.Metro.Dialogs.ImportExport.Sources;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    /// <summary>
    /// XML serializers for import settings; they know every constructible source, transformation
    /// and aggregator type, so members typed by their base classes can be written and read.
    /// </summary>
    internal static class CSVImportXMLSerializer
    {
        private static readonly ConcurrentDictionary<Type, XmlSerializer> serializers = new ConcurrentDictionary<Type, XmlSerializer>();
        private static Type[] extraTypes;

        public static XmlSerializer Get(Type type) => serializers.GetOrAdd(type, t => new XmlSerializer(t, GetExtraTypes()));

        private static Type[] GetExtraTypes()
        {
            if (extraTypes == null)
            {
                List<Type> types = new List<Type>();
                AppDomain.CurrentDomain.EnumerateAllTypes((assembly, type) =>
                {
                    if (type.CanBeConstructedWithoutParameters() && (typeof(FieldSourceBase).IsAssignableFrom(type) || typeof(TransformationBase).IsAssignableFrom(type) || typeof(AggregatorBase).IsAssignableFrom(type)))
                        types.Add(type);
                    return true;
                }, ErrorHandling.LoggingOnly);
                extraTypes = types.ToArray();
            }
            return extraTypes;
        }
    }
}
