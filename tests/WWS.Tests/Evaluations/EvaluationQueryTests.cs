using System;
using System.Runtime.Serialization;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen;
using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.ViewModel;
using de.BrileTia.WELDELIO.WWS.Objects;
using WWS.Tests.Data;
using Xunit;

namespace WWS.Tests.Evaluations
{
    /// <summary>
    /// The queries of the evaluations in the schema's database: the delivery-note totals, the
    /// order backlog's filter on the delivered quantity, and the raw query's cancel. The backlog,
    /// open-quality-check and notification view models load WPF types and cannot run under Mono.
    /// </summary>
    [Collection("Database")]
    public class EvaluationQueryTests
    {
        private readonly DatabaseFixture db;

        public EvaluationQueryTests(DatabaseFixture db) => this.db = db;

        private static T Insert<T>(T item) where T : MappableObjectID
        {
            item.ID = ConnectionHandler.SqlExecuteNonQuery(item.ToInsertBuilder());
            return item;
        }

        /// <summary>
        /// An order with two positions: the first 10 at 20.00 net plus 50.00 extra cost, delivered 4
        /// by the returned delivery note and 6 by another one, the second 3 at 100.00 net in total,
        /// delivered 1.
        /// </summary>
        private (Auftrag Auftrag, AngebotAuftragPosition Geliefert, Lieferschein Lieferschein) Delivered()
        {
            var auftrag = Insert(new Auftrag { Datum = new DateTime(2024, 3, 4) });
            AngebotAuftragPosition Position(int position, int menge, decimal preis, Action<Calculation> setze)
            {
                var item = new AngebotAuftragPosition { AuftragID = auftrag.ID, Position = position };
                item.Kalkulation.Menge = menge;
                item.Kalkulation.PriceValue = preis;
                setze(item.Kalkulation);
                item.InsertOrUpdateCalculationInDB(db.Handler);
                return Insert(item);
            }
            void Deliver(Lieferschein lieferschein, AngebotAuftragPosition position, int menge)
                => Insert(new LieferscheinPosition { LieferscheinID = lieferschein.ID, AngebotAuftragPositionID = position.ID, Menge = menge, Position = position.Position });

            var zehn = Position(1, 10, 20m, k => k.Zusatzkosten1Value = 50m);
            var drei = Position(2, 3, 100m, k => k.PriceUnitType = KalkulationZuschlagTyp.Total);
            var erster = Insert(new Lieferschein { AuftragID = auftrag.ID });
            Deliver(erster, zehn, 4);
            Deliver(erster, drei, 1);
            Deliver(Insert(new Lieferschein { AuftragID = auftrag.ID }), zehn, 6);
            return (auftrag, zehn, erster);
        }

        [Fact]
        public void DeliveryNoteTotalsAreThoseOfItsPositions()
        {
            var lieferschein = Delivered().Lieferschein;

            // The totals are summed when the list has loaded; its view model (the constructor's
            // argument) loads WPF, so the totals are taken without it. 250.00 * 4 / 10 + 100.00 * 1 / 3;
            // without VAT gross alike.
            var sums = (LieferscheinCalculationSumResultViewModel)FormatterServices.GetUninitializedObject(typeof(LieferscheinCalculationSumResultViewModel));
            sums.Calculate(new LieferscheinBase[] { lieferschein });
            Assert.Equal((133.33m, 133.33m), (Math.Round((decimal)sums.Result.Netto.Value, 2), Math.Round((decimal)sums.Result.Brutto.Value, 2)));
        }

        [Fact]
        public void AComputedAliasInHavingFiltersTheRows()
        {
            var (auftrag, geliefert, _) = Delivered();
            var select = new SelectBuilder
            {
                Fields = new FieldCollection
                {
                    TableName.FromMappableObject<AuftragsBestandItem>(),
                    new SubqueryField(new SelectBuilder
                    {
                        Fields = Sum.FromMappableObject<LieferscheinPosition>(nameof(LieferscheinPosition.Menge)),
                        From = TableName.FromMappableObject<LieferscheinPosition>(),
                        Where = FieldComparer.FromMappableObject<AngebotAuftragPosition, LieferscheinPosition>(nameof(AngebotAuftragPosition.ID), Operator.Equal, nameof(LieferscheinPosition.AngebotAuftragPositionID))
                    }, nameof(AuftragsBestandItem.GelieferteMenge))
                },
                From = TableName.FromMappableObject<AuftragsBestandItem>(),
                Where = FieldValueComparer.FromMappableObject<AuftragsBestandItem>(nameof(AuftragsBestandItem.AuftragID), Operator.Equal, auftrag.ID),
                Having = FieldComparer.FromMappableObject<CalculationWithTradeCalculation, AuftragsBestandItem>(nameof(CalculationWithTradeCalculation.Menge), Operator.Equal, nameof(AuftragsBestandItem.GelieferteMenge))
            }.AddKalkulationSelectAndJoin<AuftragsBestandItem>();

            var row = Assert.Single(ConnectionHandler.SqlExecuteMapAll<AuftragsBestandItem>(select));
            Assert.Equal((geliefert.ID, 10L), (row.ID, row.GelieferteMenge.Value));
        }

        [Fact]
        public void RawQueryCanBeEditedAndRunAgainAfterCancel()
        {
            var raw = new RawQueryViewModel { Query = "SELECT SLEEP(1)" };
            raw.ExecuteCommand.Execute(null);
            Assert.False(raw.CanEdit);

            raw.CancelCommand.Execute(null);
            Assert.True(raw.CanEdit);
            Assert.True(raw.ExecuteCommand.CanExecute(null));
        }
    }
}
