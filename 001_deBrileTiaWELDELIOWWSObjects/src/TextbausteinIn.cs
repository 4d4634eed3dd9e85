/*
 * Four sealed link records connect a Textbaustein to a Rechnung, Lieferschein, Bestellung or
 * Angebot. Each maps to its own table and implements the base class's abstract ForeignKey with a
 * column named after the parent type and a foreign key to that parent's ID, so together with
 * TextbausteinID it forms the composite key declared in TextbausteinInBase.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [TableName("TextbausteinInRechnung")]
    public sealed class TextbausteinInRechnung : TextbausteinInBase
    {
        /// <summary>
        /// Each subclass keeps its own backing field because the base declares ForeignKey abstract
        /// without storage; the setter raises the change under the property's name.
        /// </summary>
        private long _ForeignKey;
        [Mappable("Rechnung")]
        [ForeignKey(typeof(RechnungBase), nameof(RechnungBase.ID))]
        public override long ForeignKey { get { return this._ForeignKey; } set { this._ForeignKey = value; this.RaisePropertyChanged(nameof(this.ForeignKey)); } }
    }

    [TableName("TextbausteinInLieferschein")]
    public sealed class TextbausteinInLieferschein : TextbausteinInBase
    {
        private long _ForeignKey;
        [Mappable("Lieferschein")]
        [ForeignKey(typeof(LieferscheinBase), nameof(LieferscheinBase.ID))]
        public override long ForeignKey { get { return this._ForeignKey; } set { this._ForeignKey = value; this.RaisePropertyChanged(nameof(this.ForeignKey)); } }
    }

    [TableName("TextbausteinInBestellung")]
    public sealed class TextbausteinInBestellung : TextbausteinInBase
    {
        private long _ForeignKey;
        [Mappable("Bestellung")]
        [ForeignKey(typeof(BestellungBase), nameof(BestellungBase.ID))]
        public override long ForeignKey { get { return this._ForeignKey; } set { this._ForeignKey = value; this.RaisePropertyChanged(nameof(this.ForeignKey)); } }
    }

    [TableName("TextbausteinInAngebot")]
    public sealed class TextbausteinInAngebot : TextbausteinInBase
    {
        private long _ForeignKey;
        [Mappable("Angebot")]
        [ForeignKey(typeof(AngebotBase), nameof(AngebotBase.ID))]
        public override long ForeignKey { get { return this._ForeignKey; } set { this._ForeignKey = value; this.RaisePropertyChanged(nameof(this.ForeignKey)); } }
    }
}
