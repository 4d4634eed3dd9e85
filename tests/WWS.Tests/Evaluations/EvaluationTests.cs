using System;
using System.Collections.Generic;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Services;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Testing;
using MySqlConnector;
using WWS.Tests.Data;
using Xunit;

namespace WWS.Tests.Evaluations
{
    /// <summary>
    /// The services that close old invoices and offers, and the query self-test, in the schema's
    /// database. The stock and order backlog reports, the overdue-offer notification source and
    /// CommandTester.FindAllTestCommands load WPF types (list view model base, Window constraint,
    /// typeof(App)) and cannot run under Mono.
    /// </summary>
    [Collection("Database")]
    public class EvaluationTests
    {
        // Far in the past, so no other test's rows are due on or before it.
        private static readonly DateTime Day = new DateTime(1990, 5, 10);

        /// <summary>
        /// The fixture parameter makes xUnit set up the shared database of the "Database"
        /// collection before these tests run; the instance is not kept.
        /// </summary>
        public EvaluationTests(DatabaseFixture db) { }

        private static T Insert<T>(T item) where T : MappableObjectID
        {
            // The insert's return value is taken as the new key, so Reload can find the row again.
            item.ID = ConnectionHandler.SqlExecuteNonQuery(item.ToInsertBuilder());
            return item;
        }

        private static T Reload<T>(T item) where T : MappableObjectID, new() => MappableObjectID.SelectAndMapSingle<T>(item.ID);

        [Fact]
        public void OldInvoicesArePaidUpToTheEndOfTheChosenDayOnly()
        {
            // This one is due at 23:30 on the cutoff day. SetBillsPaid is called with 08:00 and
            // still pays it, so the whole day counts and the time of day passed is ignored.
            var lateOnDay = Insert(new Rechnung { FaelligAm = Day.AddHours(23.5), Status = RechnungStatus.AufZahlungWarten });
            var earlier = Insert(new Rechnung { FaelligAm = Day.AddDays(-30), Status = RechnungStatus.Erstellt });
            var nextDay = Insert(new Rechnung { FaelligAm = Day.AddDays(1), Status = RechnungStatus.Gedruckt });
            // An invoice without a due date is never paid by the cutoff, whatever its status.
            var noDueDate = Insert(new Rechnung { Status = RechnungStatus.AufZahlungWarten });

            ChangeStatusOfOldRecords.SetBillsPaid(Day.AddHours(8));

            Assert.Equal(RechnungStatus.Bezahlt, Reload(lateOnDay).Status);
            Assert.Equal(RechnungStatus.Bezahlt, Reload(earlier).Status);
            Assert.Equal(RechnungStatus.Gedruckt, Reload(nextDay).Status);
            Assert.Equal(RechnungStatus.AufZahlungWarten, Reload(noDueDate).Status);
        }

        [Fact]
        public void OldOffersAreRejectedUpToTheChosenDayButAcceptedOnesStay()
        {
            // Due exactly at midnight of the cutoff day still counts as on or before it.
            var onDay = Insert(new Angebot { FaelligAm = Day, Status = AngebotStatus.AngebotVersendet });
            // Accepted offers keep their status even when they are older than the cutoff.
            var accepted = Insert(new Angebot { FaelligAm = Day.AddDays(-2), Status = AngebotStatus.AngebotAngenommen });
            var nextDay = Insert(new Angebot { FaelligAm = Day.AddDays(1), Status = AngebotStatus.Erstellt });

            ChangeStatusOfOldRecords.SetOffersRejected(Day);

            Assert.Equal(AngebotStatus.AngebotAbgelehnt, Reload(onDay).Status);
            Assert.Equal(AngebotStatus.AngebotAngenommen, Reload(accepted).Status);
            Assert.Equal(AngebotStatus.Erstellt, Reload(nextDay).Status);
        }

        private static QueryTestCommand Tested(string name, IQueryBuilder query)
        {
            var command = new QueryTestCommand(new KeyValuePair<string, IQueryBuilder>(name, query), null);
            command.Test();
            return command;
        }

        private static long CountInvoicesDueOn(DateTime day) => ConnectionHandler.SqlExecuteScalar<long>(new SelectBuilder
        {
            Fields = Count.All,
            From = TableName.FromMappableObject<Rechnung>(),
            Where = FieldValueComparer.FromMappableObject<Rechnung>(nameof(Rechnung.FaelligAm), Operator.Equal, day)
        });

        [Fact]
        public void SelfTestRunsReadingQueriesAndRollsBackWritingOnes()
        {
            // Each test uses its own due date (-100 here, -200 below), so CountInvoicesDueOn sees
            // only that test's rows.
            var due = Day.AddDays(-100);
            var insert = Tested("insert", new Rechnung { FaelligAm = due, Status = RechnungStatus.Erstellt }.ToInsertBuilder());
            Assert.True(insert.Success, insert.Message);
            Assert.Null(insert.Error);
            Assert.Equal(CommandType.Insert, insert.Type);
            // No row with this date proves the self-test rolled the insert back, even though it
            // reported success.
            Assert.Equal(0, CountInvoicesDueOn(due));

            var select = Tested("select", MappableWWSObject.SelectSingleForCommandTesting<Rechnung>());
            Assert.True(select.Success, select.Message);
            Assert.Equal(CommandType.Select, select.Type);
            Assert.Equal("select", select.Name);
        }

        [Fact]
        public void SelfTestReportsAFailingQueryAndTheConnectionStaysUsable()
        {
            // An UPDATE on a table that does not exist must fail inside the self-test and be
            // reported, not thrown.
            var failed = Tested("broken", new RawCommand("UPDATE TabelleGibtEsNicht SET x = 1"));
            Assert.False(failed.Success);
            Assert.IsType<MySqlException>(failed.Error);
            Assert.Equal(CommandType.Raw, failed.Type);

            // After the failure, a read and a committed insert must still work. A count of 1 shows
            // no transaction was left open on the connection to swallow the insert.
            Assert.True(Tested("select", MappableWWSObject.SelectSingleForCommandTesting<Angebot>()).Success);
            var due = Day.AddDays(-200);
            Insert(new Rechnung { FaelligAm = due });
            Assert.Equal(1, CountInvoicesDueOn(due));
        }
    }
}
