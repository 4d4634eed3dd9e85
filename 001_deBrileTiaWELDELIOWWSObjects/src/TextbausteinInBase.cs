/*
 * Base for the link records between a text module and a parent document: ForeignKey, whose column
 * and target each subclass supplies, and TextbausteinID are both marked as primary key, forming a
 * composite key. TextOverride carries optional replacement text.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Die Daten aus Textbaustein am FKBaustein
    /// </summary>
    public abstract class TextbausteinInBase : MappableWWSObject
    {
        [PrimaryKey]
        public abstract long ForeignKey { get; set; }

        private long _TextbausteinID;
        /// <summary>
        /// Second half of the composite key; the mapped column is named Textbaustein via nameof,
        /// not TextbausteinID.
        /// </summary>
        [PrimaryKey]
        [Mappable(nameof(Textbaustein))]
        [ForeignKey(typeof(Textbaustein), nameof(Textbaustein.ID))]
        public long TextbausteinID
        {
            get
            {
                return _TextbausteinID;
            }
            set
            {
                _TextbausteinID = value;
                RaisePropertyChanged(nameof(TextbausteinID));
            }
        }

        private string _TextOverride;
        /// <summary>
        /// Der Text, welcher anstelle des Textbausteintext gedruckt wird!
        /// </summary>
        [Mappable(nameof(TextOverride))]
        public string TextOverride
        {
            get
            {
                return _TextOverride;
            }
            set
            {
                _TextOverride = value;
                RaisePropertyChanged(nameof(TextOverride));
            }
        }
    }
}
