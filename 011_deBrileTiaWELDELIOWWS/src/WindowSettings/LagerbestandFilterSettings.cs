/*
 * Serializable stock filter settings; Limit and NotZero are XML attributes, and null range bounds
 * mean no bound is set.
 */
using System;
using System.Xml.Serialization;

namespace de.BrileTia.WELDELIO.WWS.WindowSettings
{
    [Serializable]
    public class LagerbestandFilterSettings
    {
        [XmlAttribute]
        public bool Limit { get; set; }

        public int? RangeEnd { get; set; }
        public int? RangeStart { get; set; }
        [XmlAttribute]
        public bool NotZero { get; set; }
    }
}
