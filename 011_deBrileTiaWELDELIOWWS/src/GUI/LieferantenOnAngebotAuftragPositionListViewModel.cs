/*
 * Lists only suppliers that have a supplier request for one offer or order position. The base
 * supplier query gets an inner join to the Lieferantenanfrage table on the
 * Lieferant–Lieferantenanfrage relation. An AND condition then requires that table's
 * AngebotAuftragPositionsID to equal the position's ID.
 */
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class LieferantenOnAngebotAuftragPositionListViewModel : LieferantListViewModel
    {
        public LieferantenOnAngebotAuftragPositionListViewModel(AngebotAuftragPosition position)
        {
            this.Position = position;
        }

        public AngebotAuftragPosition Position { get; }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            var result = base.GetBaseSelectCommand();
            // The join takes the existing From as its left side, so the base query's source is
            // kept.
            result.From = new JoinBuilder
            {
                Left = result.From,
                Join = Join.Inner,
                Right = TableName.FromMappableObject<Lieferantenanfrage>(),
                On = FieldComparer.FromMappableRelation<Lieferant, Lieferantenanfrage>()
            };

            result.GetWhereAsAnd()
                .Add(FieldValueComparer.FromMappableObject<Lieferantenanfrage>("AngebotAuftragPositionsID",
                    Operator.Equal, this.Position.ID, true));

            return result;
        }
    }
}
