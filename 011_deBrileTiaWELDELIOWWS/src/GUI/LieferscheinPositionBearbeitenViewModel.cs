/*
 * Edit view model for a delivery note position. It mainly supplies the SQL for the highest
 * quantity this position may take: the quantity of the linked offer or order position minus what
 * other delivery note positions for it already hold. Picking positions through a selection dialog
 * is not supported here.
 */
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.GUI {
    internal class LieferscheinPositionBearbeitenViewModel : MengeUsedPositionBearbeitenViewModel<LieferscheinPosition> {
        public LieferscheinPositionBearbeitenViewModel(LieferscheinPosition? position, IEnumerable<LieferscheinPosition>? allOtherItems) : base(position, allOtherItems) { }
        public LieferscheinPositionBearbeitenViewModel() : this(null, null) { }

        /// <summary>
        /// Example: the linked calculation has Menge 10, and two other delivery positions for the
        /// same offer position hold 3 and 4, so the maximum is 10 - 7 = 3. Leaving out Item.ID
        /// stops the position being edited from counting its own previous quantity.
        /// </summary>
        protected override SelectBuilder GetMaxSelectbuilder() {
            //select Angebotsmenge of the right angebot
            SelectBuilder angebotsMenge = new SelectBuilder() {
                Fields = Field.FromMappableObject<CalculationWithTradeCalculation>(nameof(CalculationWithTradeCalculation.Menge), true),
                From = JoinBuilder.FromMappableObject<CalculationWithTradeCalculation, AngebotAuftragPosition>(Join.Inner, nameof(CalculationWithTradeCalculation.ID), Operator.Equal, nameof(AngebotAuftragPosition.KalkulationID)),
                Where = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.ID), Operator.Equal, Item.AngebotAuftragPositionID)
            };
            //subtract already delivered amount
            SelectBuilder gelieferteMenge = new SelectBuilder() {
                Fields = Sum.FromMappableObject<LieferscheinPosition>(nameof(LieferscheinPosition.Menge)),
                From = TableName.FromMappableObject<LieferscheinPosition>(),
                Where = new AndWhere {
                    FieldValueComparer.FromMappableObject<LieferscheinPosition>(nameof(LieferscheinPosition.AngebotAuftragPositionID), Operator.Equal, Item.AngebotAuftragPositionID),
                    FieldValueComparer.FromMappableObject<LieferscheinPosition>(nameof(LieferscheinPosition.ID), Operator.NotEqual, Item.ID),
                },
            };
            // Outer select with no FROM that evaluates both subqueries as scalars. IfNull turns
            // the NULL sum of "no other deliveries" into 0, so the result is the full offered
            // quantity instead of NULL.
            return new SelectBuilder() {
                Fields = new MultiFunction(angebotsMenge, MathSymbol.Subtract, new IfNull(gelieferteMenge, 0))
            };
        }
        /// <summary>
        /// Always throws NotSupportedException; this view model offers no selection dialog.
        /// </summary>
        protected override AuswahlDialog<LieferscheinPosition> GetNewSelectDialog(IEnumerable<LieferscheinPosition>? items) => throw new System.NotSupportedException();
    }
}
