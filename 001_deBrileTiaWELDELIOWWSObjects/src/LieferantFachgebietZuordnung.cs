/*
 * Maps one row of the many-to-many link between a supplier and a specialist area. The two
 * PrimaryKey columns together identify a row, and each one holds its own Relation.
 */
using de.BrileTia.Core.Mapper;
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Stellt die MxM Tabelle zw. <see cref="Lieferant"/> und <see cref="LieferantenFachgebiet"/> dar
    /// </summary>
    [TableName("LieferantFachgebietZuordnung")]
    public class LieferantFachgebietZuordnung : MappableObject
    {
        /// <summary>
        /// The constructor only calls the base constructor and sets no state of its own.
        /// </summary>
        public LieferantFachgebietZuordnung()
            : base()
        {

        }

        [PrimaryKey]
        [Mappable("Fachgebiet")]
        [Relation(typeof(LieferantenFachgebiet), nameof(LieferantenFachgebiet.ID))]
        public Int64 IDFachgebiet { get; set; }

        /// <summary>
        /// This is the column Lieferant, related to LieferantBase.ID. Together with Fachgebiet it
        /// forms the composite key, so a supplier and area pair identifies at most one row.
        /// </summary>
        [PrimaryKey]
        [Mappable("Lieferant")]
        [Relation(typeof(LieferantBase), nameof(LieferantBase.ID))]
        public Int64 IDLieferant { get; set; }
    }
}
