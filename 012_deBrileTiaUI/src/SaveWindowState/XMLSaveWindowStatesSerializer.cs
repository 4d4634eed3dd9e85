using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace de.BrileTia.UI.SaveWindowState
{
    public interface ISaveWindowStatesSerializer
    {
        string FileExtension { get; }

        StateObject Deserialize(Stream stream);

        void Serialize(Stream stream, StateObject states);
    }

    /// <summary>
    /// Writes window states as XML. Element states and additional data must be of types listed
    /// in <see cref="GlobalAdditionalTypes"/> (the element states of the known handlers are added
    /// there by themselves).
    /// </summary>
    public class XMLSaveWindowStatesSerializer : ISaveWindowStatesSerializer
    {
        private XmlSerializer serializer;
        private int serializerTypeCount = -1;

        public static List<Type> GlobalAdditionalTypes { get; } = new List<Type>();

        public string FileExtension => ".xml";

        public StateObject Deserialize(Stream stream) => (StateObject)this.GetSerializer().Deserialize(stream);

        public void Serialize(Stream stream, StateObject states) => this.GetSerializer().Serialize(stream, states);

        private XmlSerializer GetSerializer()
        {
            lock (GlobalAdditionalTypes)
            {
                // Made again only when types were added, since each one generates an assembly.
                if (this.serializer == null || this.serializerTypeCount != GlobalAdditionalTypes.Count)
                {
                    this.serializer = new XmlSerializer(typeof(StateObject), GlobalAdditionalTypes.Distinct().ToArray());
                    this.serializerTypeCount = GlobalAdditionalTypes.Count;
                }
                return this.serializer;
            }
        }
    }
}
