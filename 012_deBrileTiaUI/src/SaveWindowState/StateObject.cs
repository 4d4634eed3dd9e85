using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace de.BrileTia.UI.SaveWindowState
{
    /// <summary>
    /// Saved state of one element of a window, found again by its name; the window itself has
    /// the empty name.
    /// </summary>
    [Serializable]
    public abstract class StateElement
    {
        [XmlAttribute]
        public string Name { get; set; }
    }

    /// <summary>
    /// Everything saved for a window: the states of its elements and any data the window adds.
    /// </summary>
    [Serializable]
    public class StateObject
    {
        /// <summary>
        /// Data of the window's own choosing; its type must be known to the serializer, see
        /// <see cref="XMLSaveWindowStatesSerializer.GlobalAdditionalTypes"/>.
        /// </summary>
        public object Additional { get; set; }

        public List<StateElement> Elements { get; set; } = new List<StateElement>();
    }
}
