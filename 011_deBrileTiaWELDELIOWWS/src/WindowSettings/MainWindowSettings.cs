/*
 * Serializable main window settings listing the open windows, each stored by the
 * assembly-qualified name of its type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace de.BrileTia.WELDELIO.WWS.WindowSettings
{
    [Serializable]
    public class MainWindowSettings
    {
        public class OpenWindow
        {
            [XmlAttribute("Name")]
            public string Name
            {
                get => Type?.AssemblyQualifiedName;
                // Type.GetType returns null for a name it cannot resolve, so an unknown saved
                // window comes back with a null Type.
                set => Type = value == null ? null : System.Type.GetType(value);
            }
            [XmlIgnore]
            internal Type Type { get; set; }

        }
        public List<OpenWindow> OpenWindows { get; set; }
    }
}
