/*
 * Maps one row of the MaterialbeistellungPosition table. On top of the quantity and offer/order
 * position link from MengePositionBase, it stores the parent Materialbeistellung key, the received
 * quantity, the unit, and the tool with its provided and received quantities. The three quantity
 * properties are virtual while the keys are not, so subclasses can override only the quantities.
 */
using de.BrileTia.Core.Mapper;
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Eine Position der Materialbestellung
    /// </summary>
    [TableName("MaterialbeistellungPosition")]
    public class MaterialbeistellungPositionBase : MengePositionBase
    {
        /// <summary>
        /// Overridden only to bind the inherited key to the column idMaterialbeistellungPosition.
        /// </summary>
        [Mappable("idMaterialbeistellungPosition")]
        public override long ID
        {
            get
            {
                return base.ID;
            }
            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// This is the key of the parent Materialbeistellung, stored in the column
        /// Materialbeistellung. As a long it is 0 until assigned.
        /// </summary>
        private long _MaterialbesitellungID;
        /// <summary>
        /// Die <see cref="Materialbeistellung"/>
        /// </summary>
        [Mappable("Materialbeistellung")]
        public long MaterialbeistellungID
        {
            get
            {
                return _MaterialbesitellungID;
            }
            set
            {
                _MaterialbesitellungID = value;
                RaisePropertyChanged(nameof(MaterialbeistellungID));
            }
        }

        /// <summary>
        /// The received article quantity is an int and starts at 0. It is virtual, so a subclass
        /// can override the property.
        /// </summary>
        private int _MengeErhalten;
        /// <summary>
        /// Die Menge der erhaltenen Waren
        /// </summary>
        [Mappable(nameof(MengeErhalten))]
        public virtual int MengeErhalten
        {
            get
            {
                return _MengeErhalten;
            }
            set
            {
                _MengeErhalten = value;
                RaisePropertyChanged(nameof(MengeErhalten));
            }
        }

        /// <summary>
        /// Column Mengeneinheit. Because it is nullable, a position can have no unit.
        /// </summary>
        private Nullable<long> _MengeneinheitID;
        /// <summary>
        /// Die Mengeneinheit
        /// </summary>
        [Mappable("Mengeneinheit")]
        public Nullable<long> MengeneinheitID
        {
            get
            {
                return _MengeneinheitID;
            }
            set
            {
                _MengeneinheitID = value;
                RaisePropertyChanged(nameof(MengeneinheitID));
            }
        }

        /// <summary>
        /// Column Werkzeug. WerkzeugMenge and WerkzeugMengeErhalten are nullable too, so a position
        /// without a tool can leave all three null.
        /// </summary>
        private Nullable<Int64> _WerkzeugID;
        /// <summary>
        /// Das benötigte Werkzeug
        /// </summary>
        [Mappable("Werkzeug")]
        public Nullable<Int64> WerkzeugID
        {
            get
            {
                return _WerkzeugID;
            }
            set
            {
                _WerkzeugID = value;
                RaisePropertyChanged(nameof(WerkzeugID));
            }
        }

        private Nullable<int> _WerkzeugMenge;
        /// <summary>
        /// Die Menge des beistellenden Werkzeugs
        /// </summary>
        [Mappable(nameof(WerkzeugMenge))]
        public virtual Nullable<int> WerkzeugMenge
        {
            get
            {
                return _WerkzeugMenge;
            }
            set
            {
                _WerkzeugMenge = value;
                RaisePropertyChanged(nameof(WerkzeugMenge));
            }
        }

        /// <summary>
        /// Kept separate from WerkzeugMenge, so the provided and received tool counts can differ.
        /// Nothing in this class ties either of them to Menge or MengeErhalten.
        /// </summary>
        private Nullable<int> _WerkzeugMengeErhalten;
        /// <summary>
        /// Die Menge des erhaltenen Werkzeugs
        /// </summary>
        [Mappable(nameof(WerkzeugMengeErhalten))]
        public virtual Nullable<int> WerkzeugMengeErhalten
        {
            get
            {
                return _WerkzeugMengeErhalten;
            }
            set
            {
                _WerkzeugMengeErhalten = value;
                RaisePropertyChanged(nameof(WerkzeugMengeErhalten));
            }
        }
    }
}
