/*
 * Ties a text block row in TextbausteinInWarenbegleitschein to a delivery note by overriding the
 * ForeignKey property of TextbausteinInBase.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Die Daten aus Textbaustein am Warenbegleitschein
    /// </summary>
    [TableName("TextbausteinInWarenbegleitschein")]
    public sealed class TextbausteinInWarenbegleitschein : TextbausteinInBase
    {
        private long _ForeignKey;
        /// <summary>
        /// nameof(Warenbegleitschein) yields the string Warenbegleitschein as the column name.
        /// nameof(IWarenbegleitschein.ID) yields ID as the referenced key on
        /// WarenbegleitscheinBase.
        /// </summary>
        [Mappable(nameof(Warenbegleitschein))]
        [ForeignKey(typeof(WarenbegleitscheinBase), nameof(IWarenbegleitschein.ID))]
        public override long ForeignKey
        {
            get
            {
                return _ForeignKey;
            }
            set
            {
                _ForeignKey = value;
                RaisePropertyChanged(nameof(ForeignKey));
            }
        }
    }
}
