using System.IO;
using System.Xml.Serialization;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public static class XmlSerializerExtensions
    {
        /// <summary>
        /// The object as XML, written by an <see cref="XmlSerializer"/> of its runtime type.
        /// </summary>
        public static string XmlSerializeString(this object value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Reads an object of type T from XML as <see cref="XmlSerializeString"/> writes it.
        /// </summary>
        public static T XmlDeserialize<T>(this string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
