using System;
using System.Collections.Generic;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using WWS.Tests.Data;
using Xunit;

namespace WWS.Tests.Purchasing
{
    /// <summary>
    /// The purchasing and goods jobs (material provisions, tool receipts) through the program's own
    /// non-WPF code that their windows run. The windows' view models load WPF and cannot run here.
    /// </summary>
    [Collection("Database")]
    public class PurchasingTests
    {
        private static readonly DateTime Day = new DateTime(2024, 5, 6);

        public PurchasingTests(DatabaseFixture db) { }

        private static T Insert<T>(T item) where T : MappableObjectID
        {
            item.ID = ConnectionHandler.SqlExecuteNonQuery(item.ToInsertBuilder());
            return item;
        }

        [Fact]
        public void ComparisonsWithNullFindTheRowsWithAndWithoutAValue()
        {
            var bereitstellung = Insert(new Materialbeistellung { Datum = Day, Status = MaterialbeistellungStatus.Erstellt });
            var ohneWerkzeug = Insert(new MaterialbeistellungPosition { MaterialbeistellungID = bereitstellung.ID, Position = 1, Menge = 2 });
            var mitWerkzeug = Insert(new MaterialbeistellungPosition { MaterialbeistellungID = bereitstellung.ID, Position = 2, Menge = 2, WerkzeugMenge = 1 });
            SelectBuilder Select(Operator @operator) => new SelectBuilder
            {
                Fields = TableName.FromMappableObject<MaterialbeistellungPosition>(),
                From = TableName.FromMappableObject<MaterialbeistellungPosition>(),
                Where = new AndWhere
                {
                    FieldValueComparer.FromMappableObject<MaterialbeistellungPosition>(nameof(MaterialbeistellungPosition.MaterialbeistellungID), Operator.Equal, bereitstellung.ID),
                    FieldValueComparer.FromMappableObject<MaterialbeistellungPosition>(nameof(MaterialbeistellungPosition.WerkzeugMenge), @operator, null)
                }
            };
            List<MaterialbeistellungPosition> Positions(Operator @operator) => ConnectionHandler.SqlExecuteMapAll<MaterialbeistellungPosition>(Select(@operator));

            Assert.Equal(ohneWerkzeug.ID, Assert.Single(Positions(Operator.Equal)).ID);
            Assert.Equal(mitWerkzeug.ID, Assert.Single(Positions(Operator.NotEqual)).ID);
            Assert.EndsWith("WHERE ((`MaterialbeistellungPosition`.`Materialbeistellung` = @p0) AND `MaterialbeistellungPosition`.`WerkzeugMenge` IS NOT NULL)", Select(Operator.NotEqual).Build().Text);
        }
    }
}
