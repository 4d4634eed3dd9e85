using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
using de.BrileTia.Metro.Dialogs.ImportExport.Sources;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace de.BrileTia.Metro.Dialogs.ImportExport.MapFiles
{
    /// <summary>
    /// Saves a map as XML: the data source's ID and, per target key, the serialized source.
    /// </summary>
    [ResolvedTypeInfo("csvImportXMLMapFile")]
    public class XMLMapFileReaderWriter : MapFileReaderWriterBase
    {
        public override string FileExtension => ".xml";

        public override List<TargetAssignment> Read(Stream stream, DataSourceBase dataSource, TargetField[] targetFields, Dispatcher dispatcher)
        {
            // The stored DataSource ID is not compared with dataSource when reading.
            XMLMapFile map = (XMLMapFile)CSVImportXMLSerializer.Get(typeof(XMLMapFile)).Deserialize(stream);
            List<TargetAssignment> ret = new List<TargetAssignment>();
            foreach (XMLMapFileAssignment item in map.Assignments)
            {
                // Assignments whose target key is no longer offered are dropped; among equal keys
                // the first target wins.
                TargetField target = targetFields.FirstOrDefault(t => t.Key == item.Target);
                if (target != null)
                    ret.Add(new TargetAssignment(target, item.Source));
            }
            return ret;
        }

        public override void Write(Stream stream, DataSourceBase dataSource, List<TargetAssignment> assignments)
        {
            XMLMapFile map = new XMLMapFile
            {
                DataSource = dataSource?.ID,
                Assignments = assignments.Select(a => new XMLMapFileAssignment { Target = a.Target.Key, Source = a.Source }).ToList()
            };
            CSVImportXMLSerializer.Get(typeof(XMLMapFile)).Serialize(stream, map);
        }
    }

    [XmlRoot("CSVImportMap")]
    public class XMLMapFile
    {
        /// <summary>
        /// Each assignment is a repeated Assignment element directly under the root, with no
        /// wrapping list element.
        /// </summary>
        [XmlElement("Assignment")]
        public List<XMLMapFileAssignment> Assignments { get; set; } = new List<XMLMapFileAssignment>();

        [XmlAttribute]
        public string DataSource { get; set; }
    }

    public class XMLMapFileAssignment
    {
        public FieldSourceBase Source { get; set; }

        [XmlAttribute]
        public string Target { get; set; }
    }
}
