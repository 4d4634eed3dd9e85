using System.Collections.Generic;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using WWS.Tests.Data;
using Xunit;

namespace WWS.Tests.Purchasing
{
    /// <summary>
    /// The purchasing and goods jobs (purchase orders, material provisions, tool receipts) through
    /// the program's own non-WPF code that their windows run. The windows' view models load WPF and
    /// cannot run here.
    /// </summary>
    [Collection("Database")]
    public class PurchasingTests
    {
        /// <summary>
        /// The fixture is taken only so the shared database is set up before the tests run.
        /// </summary>
        public PurchasingTests(DatabaseFixture db) { }

        [Fact]
        public void ComparisonsWithNullFindTheRowsWithAndWithoutAValue()
        {
            // SqlExecuteNonQuery on an insert returns the new row's ID, which is later compared
            // with the mapped rows' IDs.
            var bereitstellung = ConnectionHandler.SqlExecuteNonQuery(new Materialbeistellung { Status = MaterialbeistellungStatus.Erstellt }.ToInsertBuilder());
            var ohneWerkzeug = ConnectionHandler.SqlExecuteNonQuery(new MaterialbeistellungPosition { MaterialbeistellungID = bereitstellung, Position = 1, Menge = 2 }.ToInsertBuilder());
            var mitWerkzeug = ConnectionHandler.SqlExecuteNonQuery(new MaterialbeistellungPosition { MaterialbeistellungID = bereitstellung, Position = 2, Menge = 2, WerkzeugMenge = 1 }.ToInsertBuilder());
            // The filter on this provision keeps rows left in the shared database by other tests
            // out of the result.
            SelectBuilder Select(Operator @operator) => new SelectBuilder
            {
                Fields = TableName.FromMappableObject<MaterialbeistellungPosition>(),
                From = TableName.FromMappableObject<MaterialbeistellungPosition>(),
                Where = new AndWhere
                {
                    FieldValueComparer.FromMappableObject<MaterialbeistellungPosition>(nameof(MaterialbeistellungPosition.MaterialbeistellungID), Operator.Equal, bereitstellung),
                    FieldValueComparer.FromMappableObject<MaterialbeistellungPosition>(nameof(MaterialbeistellungPosition.WerkzeugMenge), @operator, null)
                }
            };
            List<MaterialbeistellungPosition> Positions(Operator @operator) => ConnectionHandler.SqlExecuteMapAll<MaterialbeistellungPosition>(Select(@operator));

            // Equal with null must become IS NULL. A plain "= NULL" matches no row in SQL, and
            // Assert.Single would then fail.
            Assert.Equal(ohneWerkzeug, Assert.Single(Positions(Operator.Equal)).ID);
            Assert.Equal(mitWerkzeug, Assert.Single(Positions(Operator.NotEqual)).ID);
            // The null is written into the text rather than bound, so @p0 is the only parameter.
            Assert.EndsWith("WHERE ((`MaterialbeistellungPosition`.`Materialbeistellung` = @p0) AND `MaterialbeistellungPosition`.`WerkzeugMenge` IS NOT NULL)", Select(Operator.NotEqual).Build().Text);
        }

        [Fact]
        public void PurchaseOrderLinesTakenFromTheOrderKeepTheirPositionNumbers()
        {
            var bestellungPosition = new BestellungPosition();
            // Only the position number is checked here; the second argument is passed as null.
            bestellungPosition.SetValuesFromAuftragPosition(new AngebotAuftragPosition { Position = 3 }, null);

            Assert.Equal(3, bestellungPosition.Position);
        }
    }
}
