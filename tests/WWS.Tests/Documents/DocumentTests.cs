/*
 * Tests the document jobs against the test database by creating customers, offers, orders,
 * purchase orders and delivery notes as rows, then running the program's private query builders on
 * them and checking what comes back. Call reaches those builders by reflection. Insert writes any
 * mappable object and stores the returned ID, and Position builds offer or order positions, saving
 * their calculation first. Some tests stay in memory, such as quantities, position numbering and
 * the work-plan file round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS;
using de.BrileTia.WELDELIO.WWS.Factories;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.MappableObjectFiles;
using de.BrileTia.WELDELIO.WWS.Objects;
using WWS.Tests.Data;
using Xunit;

namespace WWS.Tests.Documents
{
    /// <summary>
    /// The document jobs (offer to order, delivery note, invoice refresh, goods received, work-plan
    /// template) through the program's own non-WPF code that their windows run. The windows' entry
    /// points themselves load WPF (AppEx, ProgressDialog, list view models) and cannot run here.
    /// </summary>
    [Collection("Database")]
    public class DocumentTests
    {
        /// <summary>
        /// Fixed midnight that every dated row uses; the date-range test relies on it having no
        /// time part.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 5, 6);
        private readonly DatabaseFixture db;

        /// <summary>
        /// The fixture comes from the "Database" collection, so these tests share its connection
        /// and do not run in parallel with others in that collection.
        /// </summary>
        public DocumentTests(DatabaseFixture db) => this.db = db;

        /// <summary>
        /// Calls a private member of the program's code (the builders the jobs run through).
        /// </summary>
        private static T Call<T>(Type type, object target, string name, params object[] args)
        {
            try
            {
                // Searches instance and static non-public members, and passes target as null for
                // static builders such as those on AuftragFactory.
                return (T)type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the builder's own exception instead of the reflection wrapper, so
                // Assert.Throws can check the real type, as the InvalidOperationException check
                // does.
                throw e.InnerException;
            }
        }

        internal static T Insert<T>(T item) where T : MappableObjectID
        {
            // The value the insert command returns is taken as the new row's ID, and the same
            // object is handed back so calls can be chained.
            item.ID = ConnectionHandler.SqlExecuteNonQuery(item.ToInsertBuilder());
            return item;
        }

        private AngebotAuftragPosition Position(long? angebotID, long? auftragID, int position, int menge, bool erhalten = false)
        {
            var item = new AngebotAuftragPosition { AngebotID = angebotID, AuftragID = auftragID, Position = position, AuftragErhalten = erhalten, ArtikelBezeichnung = "Teil " + position };
            item.Kalkulation.Menge = menge;
            item.Kalkulation.PriceValue = 10m;
            // The calculation with quantity and price is written through the fixture's handler
            // before the position row itself is inserted.
            item.InsertOrUpdateCalculationInDB(db.Handler);
            return Insert(item);
        }

        /// <summary>
        /// Maps every position whose given column equals id; it is used with AuftragID and with ID.
        /// </summary>
        private static List<AngebotAuftragPosition> PositionsOf(string field, long id) =>
            ConnectionHandler.SqlExecuteMapAll<List<AngebotAuftragPosition>, AngebotAuftragPosition>(AngebotAuftragPosition.SelectAllCommandWhereFilter(field, id));

        [Fact]
        public void OfferPositionsAreRelinkedToTheOrderMadeFromIt()
        {
            var kunde = Insert(new Kunde { Name = "Kunde T12 Angebot" });
            var angebot = Insert(new Angebot { KundeID = kunde.ID, Type = AngebotAuftragType.Angebot, ErstelltAm = Day });
            var auftrag = Insert(new Auftrag { KundeID = kunde.ID, AngebotID = angebot.ID, Datum = Day, ErstelltAm = Day });
            var p1 = Position(angebot.ID, null, 1, 2);
            var p2 = Position(angebot.ID, null, 2, 3);

            // Links the offer's positions to the order and sets their received flag; the test
            // expects both positions to come back under the order with the flag set.
            ConnectionHandler.SqlExecuteNonQuery(Call<UpdateBuilder>(typeof(AuftragFactory), null, "GetCreateOrderCommandUpdateAuftragIDSetAuftragErhaltenUpdateBuilder", angebot.ID, true, (long?)auftrag.ID));
            var linked = PositionsOf(nameof(AngebotAuftragPosition.AuftragID), auftrag.ID);
            Assert.Equal(new[] { p1.ID, p2.ID }, linked.ConvertAll(p => p.ID));
            Assert.All(linked, p => Assert.True(p.AuftragErhalten));

            // DoNotChange: only AuftragID follows the flag, which stays as it is.
            p2 = MappableObjectID.SelectAndMapSingle<AngebotAuftragPosition>(p2.ID);
            p2.AuftragErhalten = false;
            ConnectionHandler.SqlExecuteNonQuery(p2.ToUpdateBuilder());
            // With p2's flag cleared first, the expected result is that only p1 stays linked to
            // the order, while p2 keeps its cleared flag.
            ConnectionHandler.SqlExecuteNonQuery(Call<UpdateBuilder>(typeof(AuftragFactory), null, "GetCreateOrderCommandUpdateAuftragIDWhereAuftragErhaltenUpdateBuilder", angebot.ID, false, null));
            Assert.Equal(p1.ID, Assert.Single(PositionsOf(nameof(AngebotAuftragPosition.AuftragID), auftrag.ID)).ID);
            Assert.False(PositionsOf(nameof(AngebotAuftragPosition.ID), p2.ID)[0].AuftragErhalten);

            // Asking to set the flag with no order ID must throw instead of building an update.
            Assert.Throws<InvalidOperationException>(() => Call<UpdateBuilder>(typeof(AuftragFactory), null, "GetCreateOrderCommandUpdateAuftragIDSetAuftragErhaltenUpdateBuilder", angebot.ID, true, null));
        }

        [Fact]
        public void FreeQuantityIsTheOrderedRestAfterWhatTheDeliveryNotesUsed()
        {
            var position = new AuftragPositionMengeUsed();
            position.Kalkulation.Menge = 10;
            // Free quantity is ordered minus used: 10 ordered with nothing used gives 10.
            Assert.Equal(10, position.MengeFree);
            position.MengeBenutzt = 4;
            Assert.Equal(6, position.MengeFree);
            // A null used amount counts as zero, so the free quantity returns to 10.
            position.MengeBenutzt = null;
            Assert.Equal(10, position.MengeFree);
            position.MengeBenutzt = 12;
            // Using 12 of 10 gives -2; the value is not clamped at zero.
            Assert.Equal(-2, position.MengeFree);
        }

        /// <summary>
        /// Mono cannot lay out the first list view model that meets ListViewModelBase's CurrentAppEx
        /// (a WPF type); the customer list takes that failure, so the lists tested here load.
        /// </summary>
        private static void LoadListViewModels()
        {
            // GetUninitializedObject runs no constructor. The expected TypeLoadException is
            // swallowed because only its side effect matters.
            try { FormatterServices.GetUninitializedObject(typeof(KundenListViewModel)); }
            catch (TypeLoadException) { }
        }

        [Fact]
        public void OfferListShowsEveryOfferOnceWithItsSupplierInquiryCount()
        {
            var kunde = Insert(new Kunde { Name = "Kunde T26 Angebot" });
            var ohneAngebot = Insert(new Kunde { Name = "Kunde T26 ohne Angebot" });
            var mitKunde = Insert(new Angebot { KundeID = kunde.ID, Type = AngebotAuftragType.Angebot, ErstelltAm = Day });
            var ohneKunde = Insert(new Angebot { Type = AngebotAuftragType.Angebot, ErstelltAm = Day });
            var angefragt = Position(mitKunde.ID, null, 1, 1);
            Position(mitKunde.ID, null, 2, 1);
            var lieferant = Insert(new Lieferant { Name = "Lieferant T26" });
            for (int i = 0; i < 2; i++)
                Insert(new Lieferantenanfrage { AngebotAuftragPositionsID = angefragt.ID, LieferantID = lieferant.ID, AnfrageDatum = Day });

            LoadListViewModels();
            // The view model is created without its constructor so no WPF code runs; only its
            // private select is used.
            var select = Call<SelectBuilder>(typeof(AngebotListViewModel), FormatterServices.GetUninitializedObject(typeof(AngebotListViewModel)), "GetBaseSelectCommand");
            // The customer without an offer is asked for too: it must not give a row.
            select.Where = new OrWhere(InBuilder<long>.CreateFromMappableObject<Angebot>(nameof(Angebot.ID), new[] { mitKunde.ID, ohneKunde.ID }),
                FieldValueComparer.FromMappableObject<Kunde>(nameof(Kunde.ID), Operator.Equal, ohneAngebot.ID));

            // The offer with a customer has two positions, and its two inquiries sit on one
            // position. It must still give one row with count 2, the offer without a customer must
            // give count 0, and the customer without an offer must give no row.
            var rows = ConnectionHandler.SqlExecuteMapAll<Angebot>(select).Select(a => (a.ID, a.LieferantenAnfragenAnzahl)).OrderBy(a => a.ID);
            Assert.Equal(new[] { (mitKunde.ID, 2L), (ohneKunde.ID, 0L) }, rows);
        }

        [Fact]
        public void DeliveryNotePickerOffersEveryOrderPositionFirstThenThoseNotOnTheNote()
        {
            var auftrag = Insert(new Auftrag { Datum = Day, ErstelltAm = Day });
            var p1 = Position(null, auftrag.ID, 1, 2);
            var p2 = Position(null, auftrag.ID, 2, 3);

            LoadListViewModels();
            // Builds the picker for the order, with existing as the IDs already on the note, and
            // returns the offered position IDs sorted.
            IEnumerable<long> Offered(params long[] existing) => ConnectionHandler.SqlExecuteMapAll<AuftragPositionMengeUsed>(Call<SelectBuilder>(typeof(AuftragPositionMengeUsedListViewModel),
                new LieferscheinAuftragPositionMengeUsedListViewModel(auftrag.ID, existing), "GetBaseSelectCommand")).Select(p => p.ID).OrderBy(id => id);

            // An empty note offers both order positions; once p1 is on the note only p2 is left.
            Assert.Equal(new[] { p1.ID, p2.ID }, Offered());
            Assert.Equal(new[] { p2.ID }, Offered(p1.ID));
        }

        [Fact]
        public void NextPositionNumberFollowsTheHighestSiblingAndSkipsReservedNumbers()
        {
            // The children count only toward their own parent: 5 belongs to another parent, and 2
            // belongs to this one.
            var parent = new AngebotAuftragPosition { ID = 9001, Position = 3 };
            var items = new List<PositionBase>
            {
                new AngebotAuftragPosition { Position = 1 }, parent, new AngebotAuftragPosition { Position = 5, ChildOf = 9002 },
                new AngebotAuftragPosition { Position = 2, ChildOf = parent.ID },
            };

            // An empty list starts numbering at 1.
            Assert.Equal(1, new List<PositionBase>().GetNextPositionNumber());
            // The highest top-level number is 3, so 4 follows; the child numbers 5 and 2 are
            // ignored.
            Assert.Equal(4, items.GetNextPositionNumber());
            // Under the parent, the highest child is 2, so 3 follows.
            Assert.Equal(3, items.GetNextPositionNumber(parent));
            // Top level would give 4, but 4, 5 and 6 appear in the reserved arrays, so the result
            // is 7.
            Assert.Equal(7, items.GetNextPositionNumber(null, new[] { 4 }, new int[0], new[] { 6, 5 }));
        }

        [Fact]
        public void GoodsReceivedOnEveryPositionCompletesThePurchaseOrder()
        {
            var bestellung = Insert(new Bestellung { Datum = Day, ErstelltAm = Day, Status = BestellungStatus.Gesendet });
            BestellungPosition Bestellt(int position, int menge)
            {
                var item = new BestellungPosition { BestellungID = bestellung.ID, Position = position };
                item.Kalkulation.Menge = menge;
                return Insert(item);
            }
            var p1 = Bestellt(1, 5);
            var p2 = Bestellt(2, 2);

            // Receiving 3 of 5 leaves the delivery date empty; it is set only once the full 5
            // arrive.
            p1.SetRecievedAmount(3);
            Assert.Null(p1.Lieferdatum);
            p1.SetRecievedAmount(5);
            Assert.NotNull(p1.Lieferdatum);
            // Reloading shows the amount and date were written to the database; only the date part
            // is compared.
            var saved = MappableObjectID.SelectAndMapSingle<BestellungPosition>(p1.ID);
            Assert.Equal((5, p1.Lieferdatum.Value.Date), (saved.MengeErhalten, saved.Lieferdatum.Value.Date));
            // p1 is complete but p2 is not, so the order is not yet fully received.
            Assert.False(p1.CheckReceivedAllPositions());

            // 3 received against 2 ordered also counts as complete, after which every position is
            // received.
            p2.SetRecievedAmount(3);
            Assert.NotNull(p2.Lieferdatum);
            Assert.True(p2.CheckReceivedAllPositions());
        }

        [Fact]
        public void DateRangeFindsTheDocumentsOfItsLastDay()
        {
            // The note is dated 10:15 on the range's end day, while the range ends at midnight of
            // that day. Finding it shows the end day is included as a whole.
            var note = Insert(new Lieferschein { Datum = Day.AddHours(10.25) });
            var range = new DateTimeRange(Day.AddDays(-1), Day).GetWhereFromMappableObject<Lieferschein>(nameof(Lieferschein.Datum));
            Assert.Equal(1, ConnectionHandler.SqlExecuteScalar<long>(new SelectBuilder
            {
                Fields = Count.All,
                From = TableName.FromMappableObject<Lieferschein>(),
                Where = new AndWhere(range, FieldValueComparer.FromMappableObject<Lieferschein>(nameof(Lieferschein.ID), Operator.Equal, note.ID))
            }));
        }

        [Fact]
        public void WorkPlanTemplateFileKeepsOnlyTheWorkPlanThroughSaveAndLoad()
        {
            // Only the three work-plan fields are set; Bezeichnung is the article name and must
            // not travel through the file.
            var artikel = new Artikel { Bezeichnung = "Welle T12", ArbeitsplanAnlagen = "Drehbank", ArbeitsplanSchweißenBearbeiten = "WIG", ArbeitsplanEndpruefung = "Sicht" };
            var file = Path.GetTempFileName();
            try
            {
                MappableObjectFile.Save<IHaveArbeitsplan, WorkPlanTemplateFile<IHaveArbeitsplan>, MappableObjectFileValue>(artikel, file);
                // A stale Sonstiges value is set so the load can be seen to overwrite it with the
                // saved null.
                var loaded = new Artikel { ArbeitsplanSonstiges = "alt" };
                MappableObjectFile.Load<IHaveArbeitsplan, WorkPlanTemplateFile<IHaveArbeitsplan>, MappableObjectFileValue>(loaded, file);

                Assert.Equal(("Drehbank", "WIG", "Sicht"), (loaded.ArbeitsplanAnlagen, loaded.ArbeitsplanSchweißenBearbeiten, loaded.ArbeitsplanEndpruefung));
                Assert.Null(loaded.ArbeitsplanSonstiges);
                // The loaded article's name stays null, so the file carried no article data beyond
                // the work plan.
                Assert.Null(loaded.Bezeichnung);
            }
            finally
            {
                // The temp file is deleted even when an assertion fails.
                File.Delete(file);
            }
        }
    }
}
