/*
 * Copies an IMappable object's values to and from an XML file as a flat list of string key/value
 * pairs. Saving reads the object's values, turns each into a string entry in the collection and
 * serializes the collection; loading deserializes the entries and maps them back onto the object.
 * The static helpers create a throwaway file instance per call, and a subclass can override
 * FilterProperty to drop keys in both directions.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace de.BrileTia.WELDELIO.WWS.MappableObjectFiles
{
    public static class MappableObjectFile
    {
        public static void Load<TMappable>(TMappable mappableObject, string fileName) where TMappable : IMappable
        {
            Load<TMappable, MappableObjectFile<TMappable>, MappableObjectFileValue>(mappableObject, fileName);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Load<TMappable, TMappableObjectFile, TMappableObjectFileValue>(TMappable mappableObject, string fileName) where TMappable : IMappable where TMappableObjectFile : MappableObjectFile<TMappable, TMappableObjectFileValue>, new() where TMappableObjectFileValue : MappableObjectFileValue, new()
        {
            // The new() constraint lets this helper build the file type itself; the file must be
            // read before its entries are applied.
            var mappableObjectFile = new TMappableObjectFile();

            mappableObjectFile.Load(fileName);
            mappableObjectFile.SetToObject(mappableObject);
        }

        public static void Save<TMappable>(TMappable mappableObject, string fileName) where TMappable : IMappable
        {
            Save<TMappable, MappableObjectFile<TMappable>, MappableObjectFileValue>(mappableObject, fileName);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Save<TMappable, TMappableObjectFile, TMappableObjectFileValue>(TMappable mappableObject, string fileName) where TMappable : IMappable where TMappableObjectFile : MappableObjectFile<TMappable, TMappableObjectFileValue>, new() where TMappableObjectFileValue : MappableObjectFileValue, new()
        {
            var mappableObjectFile = new TMappableObjectFile();

            // The object's values are collected first because Save only writes the entries already
            // in the collection.
            mappableObjectFile.SetFromObject(mappableObject);
            mappableObjectFile.Save(fileName);
        }
    }

    [Serializable]
    public class MappableObjectFile<T> : MappableObjectFile<T, MappableObjectFileValue> where T : IMappable
    {
        public MappableObjectFile()
        { }

        public MappableObjectFile(T mappableObject) : base(mappableObject)
        { }
    }

    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class MappableObjectFile<T, TTemplateValue> : Collection<TTemplateValue> where T : IMappable where TTemplateValue : MappableObjectFileValue, new()
    {
        public MappableObjectFile()
        { }

        /// <summary>
        /// Fills the collection at once, so an instance built this way is ready for Save.
        /// </summary>
        public MappableObjectFile(T mappableObject)
        {
            SetFromObject(mappableObject);
        }

        public void Load(string fileName)
        {
            // FileMode.Open throws if the file does not exist, before any existing entries are
            // cleared.
            using (var streamReader = new StreamReader(File.Open(fileName, FileMode.Open)))
            {
                var mappableObjectFile = (MappableObjectFile<T, TTemplateValue>)GetXmlSerializer().Deserialize(streamReader);

                // Clearing first makes a load replace the current entries instead of appending to
                // them.
                Clear();
                this.AddRange(mappableObjectFile);
            }
        }

        public void Save(string fileName)
        {
            // FileMode.Create overwrites an existing file, so a save always replaces the whole
            // file.
            using (var streamWriter = new StreamWriter(File.Open(fileName, FileMode.Create)))
            {
                GetXmlSerializer().Serialize(streamWriter, this);
            }
        }

        public void SetFromObject(T mappableObject)
        {
            Clear();

            // Each value is stored as a string, so the file holds text only, whatever the source
            // type was.
            foreach (var mappableObjectFieldData in mappableObject.GetValues(false))
            {
                if (FilterProperty(mappableObjectFieldData.Key) == true)
                {
                    var mappableObjectField = new TTemplateValue();

                    mappableObjectField.Key = mappableObjectFieldData.Key;
                    mappableObjectField.Value = mappableObjectFieldData.Value.ChangeType<string>();

                    Add(mappableObjectField);
                }
            }
        }

        public void SetToObject(T mappableObject)
        {
            var mappableValues = new Dictionary<string, object>();

            foreach (var mappableObjectField in this)
            {
                // Dictionary.Add throws on a repeated key, so a file listing the same key twice
                // fails to map.
                if (FilterProperty(mappableObjectField.Key) == true)
                    mappableValues.Add(mappableObjectField.Key, mappableObjectField.Value);
            }

            mappableObject.Map((ColumnValueSource)mappableValues);
        }

        /// <summary>
        /// Returning false leaves out the key both when saving and when loading; by default every
        /// key is kept.
        /// </summary>
        protected virtual Boolean FilterProperty(String mappableObjectFieldName)
        {
            return true;
        }

        private XmlSerializer GetXmlSerializer()
        {
            // GetType() picks the runtime subclass so derived file types serialize as themselves;
            // TTemplateValue is passed as an extra known type.
            return new XmlSerializer(GetType(), new[] { typeof(TTemplateValue) });
        }
    }

    [Serializable]
    public class MappableObjectFileValue
    {
        public MappableObjectFileValue(String key, String value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// XmlSerializer and the new() constraint in MappableObjectFile both need this
        /// parameterless constructor.
        /// </summary>
        public MappableObjectFileValue()
        { }

        /// <summary>
        /// Key and Value are written as XML attributes on each entry rather than as child elements.
        /// </summary>
        [XmlAttribute]
        public String Key { get; set; }

        [XmlAttribute]
        public String Value { get; set; }
    }
}
