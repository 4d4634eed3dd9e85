/*
 * Ties a text block row in TextbausteinInAuftrag to an order by overriding the ForeignKey property
 * of TextbausteinInBase.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Die Daten aus Textbaustein am Auftrag
    /// </summary>
    [TableName("TextbausteinInAuftrag")]
    public sealed class TextbausteinInAuftrag : TextbausteinInBase
    {
        private long _ForeignKey;
        /// <summary>
        /// nameof(Auftrag) yields the string Auftrag as the column name. nameof(IOrder.ID) yields
        /// ID as the referenced key on AuftragBase.
        /// </summary>
        [Mappable(nameof(Auftrag))]
        [ForeignKey(typeof(AuftragBase), nameof(IOrder.ID))]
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
