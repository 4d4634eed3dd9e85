/*
 * Sums delivery note calculations for the evaluation. Each total is prorated to the quantity
 * actually delivered. GetSelectBuilder queries the delivery note positions of the selected notes,
 * joins them to their order positions and those positions' calculations, and maps each row into a
 * Position. The base class takes the gross and net totals per position from the two overrides.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using System.Collections.Generic;
using System.Linq;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.ViewModel
{
    class LieferscheinCalculationSumResultViewModel : CalculationSumResultViewModelBase<LieferscheinBase, long, LieferscheinCalculationSumResultViewModel.Position>
    {
        public LieferscheinCalculationSumResultViewModel(LieferscheinAuswertungViewModel viewModel)
            : base(viewModel)
        {
            
        }

        /// <summary>
        /// The calculation's gross total is scaled by the delivered share. For example, a total of
        /// 100 for Menge 4 with 3 delivered gives 100 * 3 / 4 = 75. A null total stays null.
        /// </summary>
        protected override Money? GetFinalPriceTotalBrutto(Position pos)
        {
            var endpreisNetto = ((pos.Kalkulation.FinalPriceTotalBrutto != null) ? pos.Kalkulation.FinalPriceTotalBrutto * pos.GelieferteMenge : null);
            return ((endpreisNetto != null) ? endpreisNetto / pos.Kalkulation.Menge : null);
        }

        /// <summary>
        /// This works the same way as the gross total, using the net total.
        /// </summary>
        protected override Money? GetFinalPriceTotalNetto(Position pos)
        {
            var endpreisNetto = ((pos.Kalkulation.FinalPriceTotalNetto != null) ? pos.Kalkulation.FinalPriceTotalNetto * pos.GelieferteMenge : null);
            return ((endpreisNetto != null) ? endpreisNetto / pos.Kalkulation.Menge : null);
        }

        protected override SelectBuilder GetSelectBuilder(IEnumerable<LieferscheinBase> items)
        {
            var sb = new SelectBuilder()
            {
                // The delivered quantity under its own name, so that the row's Menge is the
                // calculation's (the ordered quantity).
                Fields = Field.FromMappableObject<LieferscheinPositionBase, Position>(nameof(LieferscheinPositionBase.Menge), nameof(Position.GelieferteMenge)),
                From = JoinBuilder.FromMappableRelation<AngebotAuftragPositionBase, LieferscheinPositionBase>()
            };
            // Only positions whose LieferscheinID belongs to one of the given notes are selected.
            sb.Where = InBuilder<long>.CreateFromMappableObject<LieferscheinPositionBase>("LieferscheinID", items.Select(i => i.ID));

            // Adds the calculation columns and the join, reached through the order position's
            // KalkulationID.
            sb.AddKalkulationSelectAndJoin<AngebotAuftragPosition>("KalkulationID");

            return sb;
        }

        public class Position : LieferscheinPositionBase, IHaveCalculationWithTradeCalculation
        {
            CalculationWithTradeCalculation _Kalkulation;
            /// <summary>
            /// Created on first access with this position as its owner. Map then fills the same
            /// instance, so reads before and after mapping see one object.
            /// </summary>
            public new CalculationWithTradeCalculation Kalkulation
            {
                get
                {
                    if (_Kalkulation == null)
                    {
                        _Kalkulation = new CalculationWithTradeCalculation(this);
                    }
                    return _Kalkulation;
                }
            }

            /// <summary>
            /// Hides the base KalkulationID. Reads return null and assignments are discarded.
            /// </summary>
            public new long? KalkulationID
            {
                get
                {
                    return null;
                }
                set
                {
                    
                }
            }
            /// <summary>
            /// The interface view returns the same lazily created calculation.
            /// </summary>
            Calculation IHaveCalculation.Kalkulation => Kalkulation;

            /// <summary>
            /// Filled only when mapping to the object, from the column aliased as GelieferteMenge
            /// in the select.
            /// </summary>
            [Mappable(nameof(GelieferteMenge), Direction = MapDirection.ToObject)]
            public int GelieferteMenge { get; set; }

            /// <summary>
            /// The position's own fields are mapped first. The calculation then reads its joined
            /// columns from the same row.
            /// </summary>
            public override void Map(ColumnValueSource source, MapConversionFlags flags)
            {
                base.Map(source, flags);
                Kalkulation.Map(source, flags);
            }
        }
    }
}
