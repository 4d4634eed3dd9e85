/*
 * Holds the stored columns of a "Lieferscheinposition" row, on top of what MengePositionBase
 * supplies. These are a foreign position text, the owning delivery note ID, an optional unit ID
 * and a position type. Each setter stores the value and then raises a change notification.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [TableName("Lieferscheinposition")]
    public class LieferscheinPositionBase : MengePositionBase
    {
        #region Fields

        /// <summary>
        /// Limited to 45 characters by the MaxStringLength of its mapping.
        /// </summary>
        private string _Fremdposition;

        /// <summary>
        /// Owning delivery note, stored in the column "Lieferschein".
        /// </summary>
        private long _LieferscheinID;

        /// <summary>
        /// Nullable, so a position may have no unit; stored in the column "Mengeneinheit".
        /// </summary>
        private long? _MengeneinheitID;

        private LieferscheinPositionTyp _Typ;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Fremdposition
        /// </summary>
        [Mappable(nameof(Fremdposition), MaxStringLength = 45)]
        public string Fremdposition
        {
            get => this._Fremdposition;
            set
            {
                this._Fremdposition = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Overridden only to map the primary key to "idLieferscheinposition".
        /// </summary>
        [Mappable("idLieferscheinposition")]
        public override long ID
        {
            get => base.ID;
            set => base.ID = value;
        }

        /// <summary>
        /// Lieferschein, der zur Position gehört
        /// </summary>
        [Mappable("Lieferschein")]
        public long LieferscheinID
        {
            get => this._LieferscheinID;
            set
            {
                this._LieferscheinID = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// ID - Mengeneinheit
        /// </summary>
        [Mappable(nameof(Mengeneinheit))]
        public long? MengeneinheitID
        {
            get => this._MengeneinheitID;
            set
            {
                this._MengeneinheitID = value;
                this.RaisePropertyChanged();
            }
        }

        [Mappable(nameof(Typ))]
        public LieferscheinPositionTyp Typ
        {
            get => this._Typ;
            set
            {
                this._Typ = value;
                this.RaisePropertyChanged();
            }
        }

        #endregion Properties
    }
}
