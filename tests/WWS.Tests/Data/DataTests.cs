using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using MySqlConnector;
using Xunit;

namespace WWS.Tests.Data
{
    /// <summary>
    /// The handler as the program derives it; its database is a fresh one beside the test database
    /// (name + "_data") with the shipped schema loaded.
    /// </summary>
    public sealed class TestHandler : de.BrileTia.Data.MySqlConnector.MySqlHandler
    {
        public TestHandler() : base(true) { }

        /// <summary>
        /// Built anew on every read, so appending "_data" for the handler never changes the name
        /// the fixture starts from. WWS_TEST_CONNECTION overrides the local default.
        /// </summary>
        public static MySqlConnectionStringBuilder Settings => new MySqlConnectionStringBuilder(
            Environment.GetEnvironmentVariable("WWS_TEST_CONNECTION") ?? "Server=127.0.0.1;Port=3306;User ID=wws;Password=wws;Database=wws_test");

        public override int ConnectionCount => 3;

        protected override MySqlConnectionStringBuilder GetConnectionStringBuilder()
        {
            var settings = Settings;
            // Must name the same database that the fixture drops and recreates; the base database
            // itself is never written.
            settings.Database += "_data";
            return settings;
        }
    }

    public sealed class DatabaseFixture : IDisposable
    {
        public DatabaseFixture()
        {
            var settings = TestHandler.Settings;
            // Connects to the base database, which must already exist, and recreates "<name>_data"
            // empty on every run.
            using (var connection = new MySqlConnection(settings.ConnectionString))
            using (var command = new MySqlCommand($"DROP DATABASE IF EXISTS `{settings.Database}_data`; CREATE DATABASE `{settings.Database}_data` CHARACTER SET utf8mb4", connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }

            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs from the output folder to the folder holding the schema; if no parent has it,
            // dir becomes null and the loop throws.
            while (!File.Exists(Path.Combine(dir.FullName, "011_deBrileTiaWELDELIOWWS", "sql", "schema.sql")))
                dir = dir.Parent;
            // The handler has to be connected before the static ConnectionHandler calls, so that
            // the schema is loaded into the "_data" database.
            Handler = new TestHandler();
            Handler.Connect();
            ConnectionHandler.SqlExecuteNonQuery(File.ReadAllText(Path.Combine(dir.FullName, "011_deBrileTiaWELDELIOWWS", "sql", "schema.sql")));
        }

        public TestHandler Handler { get; }

        public void Dispose() => Handler.Dispose();
    }

    /// <summary>
    /// One fixture and one database serve every test class in this collection, and those classes
    /// don't run in parallel. Data stays between tests, so each test uses its own names or deletes
    /// its rows.
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture> { }

    [Collection("Database")]
    public class DataTests
    {
        /// <summary>
        /// The parameter is unused, but asking for it makes xunit build the fixture and connect the
        /// handler before the test runs.
        /// </summary>
        public DataTests(DatabaseFixture db) { }

        /// <summary>
        /// Counts every row of the table, so it is only meaningful while no other test is writing
        /// to it.
        /// </summary>
        private static long CountAdressen() => ConnectionHandler.SqlExecuteScalar<long>(new SelectBuilder { Fields = Count.All, From = TableName.FromMappableObject<PersonenAdresse>() });

        [Fact]
        public void MappedObjectIsInsertedReadUpdatedListedWithJoinAndDeleted()
        {
            // Uses insert-or-update, so a "de" row already present doesn't make the insert fail.
            ConnectionHandler.SqlExecuteNonQuery(new Land { Kuerzel = "de", Name = "Deutschland" }.ToInsertIntoOnDuplicateKeyUpdateBuilder());
            // The quote, double quote and backslash in Name1 test escaping. Land "DE" has to match
            // Kuerzel "de" in the join later, which needs a case-insensitive comparison.
            var adresse = new PersonenAdresse { Bezeichnung = "Lager", Name1 = "O'Brien \"Süd\" \\ GmbH", Ort = "Köln", Land = "DE" };
            // For an insert the call returns the new ID; for the update below it returns the
            // affected row count, 1.
            adresse.ID = ConnectionHandler.SqlExecuteNonQuery(adresse.ToInsertBuilder());
            Assert.True(adresse.ID > 0);

            var read = MappableObjectID.SelectAndMapSingle<PersonenAdresse>(adresse.ID);
            Assert.Equal(adresse.Name1, read.Name1);
            Assert.Null(read.KundenID);
            Assert.Null(read.Name2);

            read.Ort = "Bonn";
            Assert.Equal(1, ConnectionHandler.SqlExecuteNonQuery(read.ToUpdateBuilder()));

            // "brien  süd" has to match although case differs and a quote stands between the
            // words, which exercises the front/back wildcard and whitespace handling.
            var list = ConnectionHandler.SqlExecuteMapAll<PersonenAdresse>(new SelectBuilder
            {
                Fields = new FieldCollection { TableName.FromMappableObject<PersonenAdresse>(), Field.FromMappableObject<Land, PersonenAdresse>(nameof(Land.Name), nameof(PersonenAdresse.LandName)) },
                From = JoinBuilder.FromMappableRelation<PersonenAdresse, Land>(Join.Left),
                Where = new AndWhere
                {
                    LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.Name1), "brien  süd"),
                    IsNull.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.KundenID)),
                    FieldValueComparer.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.Ort), Operator.Equal, "Bonn")
                },
                OrderBy = OrderBy.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.Bezeichnung), SortDirection.Descending)
            });
            // Single also checks that the left join to Land doesn't duplicate the row.
            var listed = Assert.Single(list);
            Assert.Equal("Deutschland", listed.LandName);
            Assert.Equal(adresse.ID, listed.ID);

            ConnectionHandler.SqlExecuteNonQuery(listed.ToDeleteBuilder());
            // When no row exists the result is null rather than an exception.
            Assert.Null(MappableObjectID.SelectAndMapSingle<PersonenAdresse>(adresse.ID));
        }

        [Fact]
        public void TransactionRolledBackLeavesNothing()
        {
            var before = CountAdressen();
            // An exception inside the callback has to roll back and then reach the caller
            // unchanged.
            Assert.Throws<InvalidOperationException>(() => ConnectionHandler.SqlUseTransaction(t =>
            {
                t.ExecuteNonQuery(new PersonenAdresse { Name1 = "weg" }.ToInsertBuilder());
                throw new InvalidOperationException();
            }));
            // An explicit Rollback inside the callback must not make the handler fail when it
            // closes the transaction.
            ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlUseTransaction(t =>
            {
                t.ExecuteNonQuery(new PersonenAdresse { Name1 = "weg" }.ToInsertBuilder());
                t.Rollback();
            });
            Assert.Equal(before, CountAdressen());

            // Disposing without a rollback commits: the row is counted afterwards.
            using (var t = ConnectionHandler.SqlUseTransaction())
            {
                t.ExecuteNonQuery(new PersonenAdresse { Name1 = "bleibt" }.ToInsertBuilder());
            }

            Assert.Equal(before + 1, CountAdressen());
            // Removes the committed row so that count-based checks stay stable in the shared
            // database.
            ConnectionHandler.SqlExecuteNonQuery(new DeleteBuilder { TableName = TableName.FromMappableObject<PersonenAdresse>(), Where = FieldValueComparer.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.Name1), value: "bleibt") });
        }

        [Fact]
        public void GivenSqlLiteralsSurviveTheRoundTrip()
        {
            const string text = "it's a \\ 'test'";
            // By default quotes are escaped with a backslash; UseDoubleSigs doubles them instead,
            // and backslashes are doubled either way. Force quotes even a number.
            Assert.Equal("'it\\'s a \\\\ \\'test\\''", text.ToSQLValueString());
            Assert.Equal("'it''s a \\\\ ''test'''", text.ToSQLValueString(StringEscapeOptions.UseDoubleSigs));
            Assert.Equal("NULL", ((object)null).ToSQLValueString());
            Assert.Equal("'5'", 5L.ToSQLValueString(StringEscapeOptions.Force));
            Assert.Equal("2.5", 2.5m.ToSQLValueString());

            // Raw SQL text: the doubled-quote literal has to be read back as exactly the original
            // text.
            var id = ConnectionHandler.SqlExecuteNonQuery($"INSERT INTO PersonenAdresse (Name1, idKunde) VALUES ({text.ToSQLValueString(StringEscapeOptions.UseDoubleSigs)}, {((object)null).ToSQLValueString()})");
            var read = MappableObjectID.SelectAndMapSingle<PersonenAdresse>(id);
            Assert.Equal(text, read.Name1);
            Assert.Null(read.KundenID);
            ConnectionHandler.SqlExecuteNonQuery(read.ToDeleteBuilder());
        }

        [Fact]
        public void BuildersWriteOperatorsAndJoinsWithValuesAsParameters()
        {
            // Each part of this select stands for one rule fixed by the expected text below.
            var select = new SelectBuilder
            {
                Fields = new FieldCollection { TableName.FromMappableObject<PersonenAdresse>(), new IfNull(Max.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.KundenID)), 0) { Alias = "m" } },
                From = new JoinBuilder
                {
                    Left = JoinBuilder.FromMappableRelation<PersonenAdresse, Land>(),
                    Join = Join.Left,
                    Right = TableName.FromMappableObject<Kostenstelle>(),
                    On = FieldComparer.FromMappableObject<PersonenAdresse, Kostenstelle>(nameof(PersonenAdresse.Ort), Operator.Is, nameof(Kostenstelle.Bezeichnung))
                },
                Where = new OrWhere
                {
                    FieldValueComparer.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.Land), Operator.NotIn, new[] { "DE", "AT" }),
                    FieldValueComparer.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.ID), Operator.IsNot, 0),
                    FieldValueComparer.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.ID), Operator.SmallerThanOrEqual, 3),
                    IsNull.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.KundenID), invert: true),
                    InBuilder<long>.CreateFromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.ID), new long[0]),
                    InBuilder<long>.CreateFromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.ID), new long[0], true, InBuilderNoItemsBehavior.AlwaysTrue, true),
                    new AndWhere()
                },
                Limit = new Limit(5)
            };
            var query = select.Build();
            // Relation joins default to INNER; Is writes <=>, and IsNot writes NOT (<=>). An empty
            // IN gives FALSE by default; AlwaysTrue with invert gives NOT (TRUE). An empty
            // AndWhere is left out, and values become @p0.. in the order they occur.
            Assert.Equal("SELECT `PersonenAdresse`.*, IFNULL(MAX(`PersonenAdresse`.`idKunde`), @p0) AS `m` FROM `PersonenAdresse` INNER JOIN `Land`"
                + " ON (`PersonenAdresse`.`Land` = `Land`.`Kuerzel`) LEFT JOIN `Kostenstelle` ON (`PersonenAdresse`.`Ort` <=> `Kostenstelle`.`Bezeichnung`)"
                + " WHERE ((`PersonenAdresse`.`Land` NOT IN (@p1, @p2)) OR NOT (`PersonenAdresse`.`idPersonenAdresse` <=> @p3) OR (`PersonenAdresse`.`idPersonenAdresse` <= @p4)"
                + " OR `PersonenAdresse`.`idKunde` IS NOT NULL OR (FALSE) OR NOT (TRUE)) LIMIT 5", query.Text);
            // The values stay as they were given: int 0, not long. NOT IN takes one parameter per
            // item.
            Assert.Equal(new object[] { 0, "DE", "AT", 0, 3 }, query.Parameters.Select(p => p.Value));
            Assert.Equal(query.Text, select.ToString());
            // A Money value is passed to the parameter as a plain decimal.
            Assert.Equal(3m, new SelectBuilder { Where = new FieldValueComparer("x", Operator.Equal, (Money)3m) }.Build().Parameters[0].Value);
            // Unknown property names throw instead of producing a bad column.
            Assert.Throws<ArgumentException>(() => Field.FromMappableObject<PersonenAdresse>("Unbekannt"));
            // Land and Kostenstelle have no mapped relation, so no join condition can be derived.
            Assert.Throws<InvalidOperationException>(() => FieldComparer.FromMappableRelation<Land, Kostenstelle>());
        }

        [Fact]
        public void MapperReadsByColumnAndWritesOnlyItsOwnColumns()
        {
            var adresse = new PersonenAdresse();
            // Column keys are matched regardless of case ("idkunde"); DBNull becomes null; the
            // joined LandName is read as well.
            adresse.Map(new Dictionary<string, object> { { "idPersonenAdresse", 4 }, { "idkunde", DBNull.Value }, { "LandName", "Deutschland" }, { "Land", "at" } });
            Assert.Equal(4, adresse.ID);
            Assert.Null(adresse.KundenID);
            Assert.Equal("Deutschland", adresse.LandName);
            var values = adresse.GetValues();
            // Writes leave out the joined LandName and the key, but keep the null KundenID so that
            // it can be cleared.
            Assert.DoesNotContain("LandName", values.Keys);
            Assert.DoesNotContain("idPersonenAdresse", values.Keys);
            Assert.Contains("idKunde", values.Keys);
            // The int 4 from the row is held as long.
            Assert.Equal(4L, adresse.GetPrimaryValues()["idPersonenAdresse"]);
            Assert.Equal("idPersonenAdresse", MappableObject.GetFieldByPropertyName<PersonenAdresse>(nameof(PersonenAdresse.ID)));
            // With false an unknown name gives null instead of an exception.
            Assert.Null(MappableObject.GetFieldByPropertyName<PersonenAdresse>("Unbekannt", false));

            var position = new LieferscheinPosition();
            position.Map(new Dictionary<string, object> { { "MengeMax", DBNull.Value }, { "Typ", "Teil" } });
            // DBNull on a non-nullable number gives 0, and the enum is parsed from its name.
            Assert.Equal(0, position.MengeMax);
            Assert.Equal(LieferscheinPositionTyp.Teil, position.Typ);
            Assert.Equal((Money)2.5m, 2.5.ChangeType<Money>());
        }
    }
}
