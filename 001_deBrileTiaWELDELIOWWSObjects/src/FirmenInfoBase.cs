/*
 * Maps name, owner and address columns, plus an optional link to a Kalkulationszuschlag row, onto
 * a notifying object. Each property other than ID stores its backing field and raises its own
 * change notification, while ID only supplies the idFirmenInfo column name to MappableObjectID.
 */
#define WWS
#define Landmaschinen

using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class FirmenInfoBase : MappableObjectID
    {
        private string _Besitzer;
        private string _Land;
        private string _Name;
        private string _Ort;
        /// <summary>
        /// PLZ is a string, so values are stored exactly as entered, leading zeros included, with
        /// no format check.
        /// </summary>
        private string _PLZ;
        private string _Strasse;
        /// <summary>
        /// Null leaves no Kalkulationszuschlag linked.
        /// </summary>
        private long? _ZuschlagID;

        [Mappable("Besitzer")]
        public string Besitzer
        {
            get { return _Besitzer; }
            set
            {
                _Besitzer = value;
                RaisePropertyChanged(nameof(Besitzer));
            }
        }

        /// <summary>
        /// Storage stays in MappableObjectID, and this setter raises no notification itself.
        /// </summary>
        [Mappable("idFirmenInfo")]
        public override long ID
        {
            get { return base.ID; }
            set { base.ID = value; }
        }

        [Mappable("Land")]
        public string Land
        {
            get { return _Land; }
            set
            {
                _Land = value;
                RaisePropertyChanged(nameof(Land));
            }
        }

        [Mappable("Name")]
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        [Mappable("Ort")]
        public string Ort
        {
            get { return _Ort; }
            set
            {
                _Ort = value;
                RaisePropertyChanged(nameof(Ort));
            }
        }

        [Mappable("PLZ")]
        public string PLZ
        {
            get { return _PLZ; }
            set
            {
                _PLZ = value;
                RaisePropertyChanged(nameof(PLZ));
            }
        }

        [Mappable("Strasse")]
        public string Strasse
        {
            get { return _Strasse; }
            set
            {
                _Strasse = value;
                RaisePropertyChanged(nameof(Strasse));
            }
        }

        /// <summary>
        /// The column is named "Zuschlag" without an id prefix, but the Relation attribute ties it
        /// to the ID of a Kalkulationszuschlag row.
        /// </summary>
        [Mappable("Zuschlag")]
        [Relation(typeof(Kalkulationszuschlag), nameof(ID))]
        public long? ZuschlagID
        {
            get { return _ZuschlagID; }
            set
            {
                _ZuschlagID = value;
                RaisePropertyChanged(nameof(ZuschlagID));
            }
        }
    }
}
