/*
 * Mapper-filled row that lists one delivery note behind an invoice line: its date, number,
 * quantity and shipping date.
 */
using System;
using de.BrileTia.Core.Mapper;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public class PrintRechnungLieferscheinPositionPosition : MappableWWSObject
    {
        private DateTime? _LieferscheinDatum;
        /// <summary>
        /// The mapping source is the column named Datum, not the property name, so renaming this
        /// property leaves the mapping intact.
        /// </summary>
        [Mappable("Datum", Direction = MapDirection.ToObject)]
        public DateTime? LieferscheinDatum
        {
            get { return _LieferscheinDatum; }
            set { _LieferscheinDatum = value; RaisePropertyChanged(); }
        }
        
        private long _Lieferscheinnummer;
        /// <summary>
        /// Filled from idLieferschein, so the printed number is that ID value.
        /// </summary>
        [Mappable("idLieferschein", Direction = MapDirection.ToObject)]
        public long Lieferscheinnummer
        {
            get { return _Lieferscheinnummer; }
            set { _Lieferscheinnummer = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Not nullable, so a row without a quantity shows 0 unless the mapper does otherwise.
        /// </summary>
        private int _Menge;
        [Mappable("Menge", Direction = MapDirection.ToObject)]
        public int Menge
        {
            get { return _Menge; }
            set { _Menge = value; RaisePropertyChanged(); }
        }
        
        private DateTime? _Versanddatum;
        [Mappable("Versanddatum", Direction = MapDirection.ToObject)]
        public DateTime? Versanddatum
        {
            get { return _Versanddatum; }
            set { _Versanddatum = value; RaisePropertyChanged(); }
        }
    }
}
