using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using de.BrileTia.Core;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using MySqlConnector;
using ODBCImporter;
using WWS.Tests.Data;
using Xunit;

namespace WWS.Tests.Importer
{
    /// <summary>
    /// Part 010 (the ODBC importer) through its own code where it runs without the dBase driver:
    /// its extensions, the lookups loaded from the database and the row mapping of the ANG import.
    /// </summary>
    [Collection("Database")]
    public class ImporterTests
    {
        /// <summary>
        /// Names and keys carry this per-run tag, so they do not meet rows left in the shared
        /// database by earlier runs.
        /// </summary>
        private static readonly string Tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        private static readonly Random Random = new Random();

        public ImporterTests(DatabaseFixture db) { }

        /// <summary>
        /// System.Random is not thread-safe, so calls are serialized. The wide range keeps the IDs
        /// and order numbers given below from repeating.
        /// </summary>
        private static long Unique() { lock (Random) return Random.Next(1000000, int.MaxValue); }

        private static T Insert<T>(T item) where T : MappableObjectID
        {
            item.ID = ConnectionHandler.SqlExecuteNonQuery(item.ToInsertBuilder());
            return item;
        }

        /// <summary>
        /// Program's private static members are reached by name. A misspelled name makes GetMethod
        /// return null and the call throw NullReferenceException.
        /// </summary>
        private static object CallPrivate(string name, params object[] args) =>
            typeof(Program).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

        [Fact]
        public void ChangeTypeToSqlStringQuotesStringsAndConvertsOtherTypes()
        {
            // A single quote is doubled; null and DBNull both become the bare NULL; 14.0m
            // converted to int? is written without decimals.
            Assert.Equal("'O''Brien'", ((object)"O'Brien").ChangeTypeToSqlString<string>());
            Assert.Equal("NULL", ((object)null).ChangeTypeToSqlString<string>());
            Assert.Equal("NULL", DBNull.Value.ChangeTypeToSqlString<int?>());
            Assert.Equal("14", 14.0m.ChangeTypeToSqlString<int?>());
        }

        [Fact]
        public void InsertOrUpdateInsertsANewRecordThenUpdatesItStampedByTheImportUser()
        {
            // The import user must exist before InsertOrUpdate, which stamps it into
            // GeaendertVonMitarbeiter.
            CallPrivate("LoadCreateImportUser");
            Assert.True(Program.ImportUser.ID > 0);

            var angebot = new AngebotBase { AnfrageNummer = "neu " + Tag, AnfrageDatum = new DateTime(2020, 1, 2), ErfassungsDatum = new DateTime(2020, 1, 3) };
            Assert.True(angebot.InsertOrUpdate());
            Assert.True(angebot.ID > 0);

            angebot.AnfrageNummer = "geändert " + Tag;
            Assert.True(angebot.InsertOrUpdate());
            var read = MappableObjectID.SelectAndMapSingle<AngebotBase>(angebot.ID);
            Assert.Equal("geändert " + Tag, read.AnfrageNummer);
            Assert.Equal((long?)Program.ImportUser.ID, read.GeaendertVonMitarbeiter);

            // A record whose ID the source gave (as the ANG import does) is written under that ID.
            var given = new AngebotBase { ID = Unique(), AnfrageNummer = "vorgegeben " + Tag, AnfrageDatum = new DateTime(2020, 1, 2), ErfassungsDatum = new DateTime(2020, 1, 3) };
            Assert.True(given.InsertOrUpdate());
            Assert.Equal("vorgegeben " + Tag, MappableObjectID.SelectAndMapSingle<AngebotBase>(given.ID).AnfrageNummer);
        }

        [Fact]
        public void LookupsFindTheRowsOfTheDatabaseByTheirKeys()
        {
            var artikel = Insert(new ArtikelBase { Bezeichnung = "Welle " + Tag, TeilKennzeichnung = "L-" + Tag, Versorgungsnummer = "V-" + Tag });
            var kunde = Insert(new Kunde { Name = "Kunde " + Tag });
            var adresse = Insert(new PersonenAdresse { KundenID = kunde.ID, Name1 = "Adresse " + Tag });
            var lieferant = Insert(new Lieferant { Name = "Lieferant " + Tag });
            var auftrag = Insert(new AuftragBase { AngebotAuftragNummer = Unique(), KundeID = kunde.ID, Datum = new DateTime(2021, 5, 6) });
            var bestellung = Insert(new BestellungBase { LieferantID = lieferant.ID, AuftragID = auftrag.ID, Datum = new DateTime(2021, 5, 7) });
            var ohneAuftrag = Insert(new BestellungBase { LieferantID = lieferant.ID, Datum = new DateTime(2021, 5, 8) });
            var position = Insert(new BestellungPositionBase { BestellungID = bestellung.ID, ArtikelID = artikel.ID });
            var rechnung = Insert(new EingangsRechnungBase { LieferantID = lieferant.ID, Rechnungsnummer = "R-" + Tag, Date = new DateTime(2021, 6, 1), Price = 12.5m });
            var kostenstelle = Insert(new Kostenstelle { Bezeichnung = "KST " + Tag });

            // Built only after all inserts, because the lookups are loaded from the database.
            var lookups = new Lookups();

            Assert.True(lookups.TryGetArtikel("Welle " + Tag, "L-" + Tag, "V-" + Tag, out var gefunden));
            Assert.Equal(artikel.ID, gefunden.ID);
            // All three keys must match: a null Versorgungsnummer does not find an article that
            // has one.
            Assert.False(lookups.TryGetArtikel("Welle " + Tag, "L-" + Tag, null, out _));
            Assert.Equal(artikel.ID, lookups.ArtikelByTKZ["L-" + Tag].Single().ID);
            Assert.Equal("Kunde " + Tag, lookups.KundeByID[kunde.ID].Single().Name);
            Assert.Equal(adresse.ID, lookups.KundenAdresseByKundenNummer[kunde.ID].Single().ID);
            Assert.Equal(lieferant.ID, lookups.LieferantByID[lieferant.ID].Single().ID);
            // An order's entry carries the AngebotAuftragNummer of the Auftrag it is linked to.
            Assert.Equal(auftrag.AngebotAuftragNummer, lookups.BestellungByID[bestellung.ID].Single().AngebotAuftragNummer);
            Assert.Equal(bestellung.ID, lookups.BestellungByLieferantAndAngebotAuftragNummer[Lookups.MakeBestellungKey(lieferant.ID, auftrag.AngebotAuftragNummer)].Single().ID);
            // Orders without an Auftrag are found under the key made with a null number.
            Assert.Equal(ohneAuftrag.ID, lookups.BestellungByLieferantAndAngebotAuftragNummer[Lookups.MakeBestellungKey(lieferant.ID, null)].Single().ID);
            Assert.Equal(position.ID, lookups.BestellungPositionenByBestellungAndArtikelID[lookups.MakeBestellungPositionKey(bestellung.ID, artikel.ID)].Single().ID);
            Assert.Equal(rechnung.ID, lookups.EingangsRechnungByLieferantAndRechnungsnummer[lookups.MakeEingangsrechnungKey(lieferant.ID, "R-" + Tag)].Single().ID);
            Assert.Equal(rechnung.ID, lookups.EingangsRechnungByID[rechnung.ID].Single().ID);
            Assert.Equal("KST " + Tag, lookups.KostenstelleByID[kostenstelle.ID].Single().Bezeichnung);
        }

        [Fact]
        public void WithoutUpdTheRowsThatWereThereStayAndOnlyTheImportsOwnChange()
        {
            var alt = Insert(new Kunde { Name = "alt " + Tag });
            var altesLand = new Land { Kuerzel = "A" + Tag.Substring(0, 3), Name = "Altland" };
            // Land is keyed by its Kuerzel, so it is inserted with the key it already has.
            ConnectionHandler.SqlExecuteNonQuery(altesLand.ToInsertBuilder(true));
            string NameOf(Kunde kunde) => MappableObjectID.SelectAndMapSingle<Kunde>(kunde.ID).Name;
            string LandName(Land land) => ConnectionHandler.SqlExecuteScalar<string>(new SelectBuilder { Fields = Field.FromMappableObject<Land>(nameof(Land.Name)),
                From = TableName.FromMappableObject<Land>(), Where = FieldValueComparer.FromMappableObject<Land>(nameof(Land.Kuerzel), Operator.Equal, land.Kuerzel) });

            // Without upd the importer hooks its command handler, as Main does.
            CallPrivate("KeepExistingRows");
            // Delegates to the same static method compare equal, so removing this one detaches the
            // handler that KeepExistingRows added.
            var hook = (EventHandler<ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.CommandCreationEventArgs>)Delegate.CreateDelegate(
                typeof(EventHandler<ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.CommandCreationEventArgs>),
                typeof(Program).GetMethod("Current_CommandCreation", BindingFlags.NonPublic | BindingFlags.Static));
            try
            {
                alt.Name = "überschrieben " + Tag;
                // The upsert of an existing row reports false and leaves the row as it was.
                Assert.False(alt.InsertOrUpdate());
                ConnectionHandler.SqlExecuteNonQuery(alt.ToUpdateBuilder());
                // A plain UPDATE and a REPLACE are held back too, for rows keyed by ID and for
                // rows keyed by Kuerzel.
                ConnectionHandler.SqlExecuteNonQuery($"REPLACE INTO Kunde (idKunde, Name) VALUES ({alt.ID}, 'ersetzt')");
                Assert.Equal("alt " + Tag, NameOf(alt));
                altesLand.Name = "geändert";
                ConnectionHandler.SqlExecuteNonQuery(altesLand.ToUpdateBuilder());
                Assert.Equal("Altland", LandName(altesLand));

                // New rows are written, and a row the import inserts is its own: it can still be linked.
                var land = new Land { Kuerzel = "N" + Tag.Substring(0, 3), Name = "Neuland" };
                // A new key is still written by insert-on-duplicate-key.
                ConnectionHandler.SqlExecuteNonQuery(land.ToInsertIntoOnDuplicateKeyUpdateBuilder());
                Assert.Equal("Neuland", LandName(land));
                var neu = new Kunde { Name = "neu " + Tag };
                Assert.True(neu.InsertOrUpdate());
                neu.Name = "verknüpft " + Tag;
                // A row inserted by this import can still be updated, which the import needs for
                // linking.
                ConnectionHandler.SqlExecuteNonQuery(neu.ToUpdateBuilder());
                Assert.Equal("verknüpft " + Tag, NameOf(neu));
            }
            finally
            {
                // Unhooked in finally, so the other tests in the collection write normally even if
                // an assert fails.
                ConnectionHandler.Current.CommandCreation -= hook;
            }

            // With upd the same upsert overwrites the row.
            Assert.True(alt.InsertOrUpdate());
            Assert.Equal("überschrieben " + Tag, NameOf(alt));
        }

        [Fact]
        public void RemoveInvalidEndOfTableBytesTurnsEvery0x1AIntoASpace()
        {
            var file = Path.Combine(Path.GetTempPath(), "LFS_" + Tag + ".DBF");
            // 0x1A appears both mid-file and as the last byte; every occurrence becomes 0x20 and
            // the other bytes stay.
            File.WriteAllBytes(file, new byte[] { 0x41, 0x1A, 0x42, 0x0D, 0x1A });
            try
            {
                CallPrivate("RemoveInvalidEndOfTableBytes", file);
                Assert.Equal(new byte[] { 0x41, 0x20, 0x42, 0x0D, 0x20 }, File.ReadAllBytes(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AngRowsBecomeQuotesWithOrderAndPositions()
        {
            var artikel = Insert(new ArtikelBase { Bezeichnung = "Bolzen " + Tag, TeilKennzeichnung = "B-" + Tag });
            var zweiter = Insert(new ArtikelBase { Bezeichnung = "Mutter " + Tag, TeilKennzeichnung = "M-" + Tag });
            var kunde = Insert(new Kunde { Name = "ANG " + Tag });
            // An ART row without TKZ is stored with an empty one (ChangeTypeToSqlString of DBNull).
            Insert(new ArtikelBase { Bezeichnung = "ohne TKZ " + Tag, TeilKennzeichnung = "" });
            Insert(new PersonenAdresse { KundenID = kunde.ID, Name1 = "Werk " + Tag, Ort = "Köln" });
            // Program.Lookups is replaced through reflection after the inserts, so the new rows
            // are in it.
            typeof(Program).GetProperty(nameof(Program.Lookups)).SetValue(null, new Lookups());
            ((HashSet<long>)typeof(Program).GetField("mengeneinheiten", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Add(7);

            var table = new DataTable();
            // The column order here must match the argument order in Row below.
            foreach (var name in new[] { "STATUS", "EANFNO", "KUNDNUM", "MKZ", "ANZAHL", "ANGBAS_B", "ANGBZK_B", "ANGGES_B" })
                table.Columns.Add(name, typeof(decimal));
            foreach (var name in new[] { "TERMIN", "DAT_ERF", "DAT_ANF", "DAT_AUF" })
                table.Columns.Add(name, typeof(DateTime));
            table.Columns.Add("G_MARK", typeof(bool));
            foreach (var name in new[] { "ANFNO", "TKZ", "ANFBEM", "ANGBEM", "AUFTXT", "AUFBEM", "GPCODE", "VERP" })
                table.Columns.Add(name, typeof(string));

            // Every row has ANGBAS_B 2.5, ANGBZK_B 1, TERMIN 1 Feb 2022, DAT_ERF 10 Jan, no
            // DAT_ANF and DAT_AUF 20 Jan.
            object Row(object status, object eanfno, object kundnum, object mkz, object anzahl, object angges, object gMark, object anfno, object tkz) =>
                table.Rows.Add(status, eanfno, kundnum, mkz, anzahl, 2.5m, 1m, angges,
                    new DateTime(2022, 2, 1), new DateTime(2022, 1, 10), DBNull.Value, new DateTime(2022, 1, 20), gMark,
                    anfno, tkz, "Bem", DBNull.Value, DBNull.Value, DBNull.Value, "GP1", "Kiste");

            // "A1 | 3" splits into request number A1 and position 3. The price is ANGGES/ANZAHL =
            // 40/4 = 10.
            Row(6m, 4711m, (decimal)kunde.ID, 7m, 4m, 40m, true, "A1 | 3", "B-" + Tag);
            // Unknown unit, and no ANZAHL or ANGGES: quantity 1, no unit, no price.
            Row(2m, 4711m, DBNull.Value, 99m, DBNull.Value, DBNull.Value, false, "A1 | 4", "M-" + Tag);
            // An unknown TKZ gives no position, so 4711 ends with two.
            Row(2m, 4711m, DBNull.Value, 7m, 1m, 1m, true, "A1 | 5", "unbekannt " + Tag);
            // No status, no TKZ and "A2|1" without spaces still give request number A2.
            Row(DBNull.Value, 90001m, DBNull.Value, 7m, 1m, 1m, true, "A2|1", DBNull.Value);
            // Neither this row (4712) nor the next one (no EANFNO) leaves an entry behind.
            Row(4m, 4712m, DBNull.Value, 7m, 1m, 1m, true, "ohne Position", "B-" + Tag);
            Row(4m, DBNull.Value, DBNull.Value, 7m, 1m, 1m, true, "A3 | 1", "B-" + Tag);

            var angebote = new Dictionary<long, Tuple<AngebotBase, AuftragBase, List<AngebotAuftragPositionBase>>>();
            using (var reader = new DataTableReader(table))
                Program.ImportAngebotAuftragRead(reader, table.Rows.Count, angebote);

            Assert.Equal(new long[] { 4711, 90001 }, angebote.Keys.OrderBy(k => k));

            var (angebot, auftrag, positionen) = angebote[4711];
            Assert.Equal(4711L, angebot.ID);
            Assert.Equal(AngebotAuftragType.Angebot, angebot.Type);
            Assert.Equal("A1", angebot.AnfrageNummer);
            Assert.Equal(AngebotStatus.AngebotAngenommen, angebot.Status);
            Assert.Equal((DateTime?)new DateTime(2022, 2, 1), angebot.FaelligAm);
            // A missing DAT_ANF becomes DateTime.MinValue, not null.
            Assert.Equal(DateTime.MinValue, angebot.AnfrageDatum);
            Assert.Equal((long?)kunde.ID, angebot.KundeID);
            Assert.Equal("Werk " + Tag, angebot.Adresse.Name1);
            Assert.Equal(kunde.ID, auftrag.KundeID);
            Assert.Equal(AuftragStatus.Ausgeliefert, auftrag.Status);
            Assert.Equal(new DateTime(2022, 1, 20), auftrag.Datum);

            Assert.Equal(2, positionen.Count);
            var erste = positionen.Single(p => p.ArtikelID == artikel.ID);
            Assert.Equal(3, erste.Position);
            Assert.True(erste.AuftragErhalten);
            Assert.Equal(4, erste.Kalkulation.Menge);
            Assert.Equal((long?)7, erste.Kalkulation.MengeneinheitID);
            Assert.Equal(10m, (decimal)erste.Kalkulation.PriceValue.Value);
            Assert.Equal(2.5m, (decimal)erste.Kalkulation.CalcRowMaterial.Value.Value);
            Assert.Equal("GP1", erste.GuetePruefung);
            Assert.Equal("Angebotfreitext: Bem" + Environment.NewLine + "Verpackung: Kiste", erste.Freitext);
            Assert.Equal(AuftragPositonStatus.AufVerarbeitungWarten, erste.Produktionsstatus);

            var zweite = positionen.Single(p => p.ArtikelID == zweiter.ID);
            Assert.Equal(4, zweite.Position);
            Assert.False(zweite.AuftragErhalten);
            Assert.Equal(1, zweite.Kalkulation.Menge);
            Assert.Null(zweite.Kalkulation.MengeneinheitID);
            Assert.Null(zweite.Kalkulation.PriceValue);

            // Entry 90001 is read as an order with no customer, so it has no Auftrag and no
            // positions.
            var (grossauftrag, ohneKunde, keine) = angebote[90001];
            Assert.Equal(AngebotAuftragType.Auftrag, grossauftrag.Type);
            Assert.Equal("A2", grossauftrag.AnfrageNummer);
            Assert.Equal(AngebotStatus.Erstellt, grossauftrag.Status);
            Assert.Null(grossauftrag.KundeID);
            Assert.Null(ohneKunde);
            Assert.Empty(keine);
        }

        [Fact]
        public void AngWriteStoresTheOrderStatusAndKeepsTwoPositionsOfOneArticleApartOnRerun()
        {
            CallPrivate("LoadCreateImportUser");
            var artikel = Insert(new ArtikelBase { Bezeichnung = "Stift " + Tag, TeilKennzeichnung = "S-" + Tag });
            var kunde = Insert(new Kunde { Name = "Auftrag " + Tag });
            // The same number serves as the offer's ID and as its AngebotAuftragNummer on both
            // runs.
            var id = Unique();

            AngebotAuftragPositionBase Position(int nr, string text)
            {
                var position = new AngebotAuftragPositionBase { ArtikelID = artikel.ID, Position = nr, AuftragErhalten = true, Freitext = text };
                position.Kalkulation.Menge = nr;
                return position;
            }

            // Each run gets the entry as ImportAngebotAuftragRead builds it: an order read with
            // STATUS 8 (closed) and two positions of the same article.
            for (int lauf = 0; lauf < 2; lauf++)
            {
                var angebot = new AngebotBase { ID = id, AngebotAuftragNummer = id, AnfrageNummer = "S " + Tag, KundeID = kunde.ID, AnfrageDatum = new DateTime(2022, 3, 1), ErfassungsDatum = new DateTime(2022, 3, 1) };
                var auftrag = new AuftragBase { AngebotAuftragNummer = id, KundeID = kunde.ID, Datum = new DateTime(2022, 3, 2), AnfrageNummer = angebot.AnfrageNummer, Status = AuftragStatus.Geschlossen };
                CallPrivate("ImportAngebotAuftragWrite", new Dictionary<long, Tuple<AngebotBase, AuftragBase, List<AngebotAuftragPositionBase>>>
                {
                    { id, Tuple.Create(angebot, auftrag, new List<AngebotAuftragPositionBase> { Position(1, "erste"), Position(2, "zweite") }) }
                });
            }

            // The closed status read with STATUS 8 reaches the stored order.
            Assert.Equal(AuftragStatus.Geschlossen, MappableObjectID.SelectAndMapSingle<AuftragBase>(id).Status);
            var texte = ConnectionHandler.SqlExecuteReader($"SELECT Zusatztext FROM AngebotAuftragPosition WHERE Angebot = {id} ORDER BY Position", reader =>
            {
                var list = new List<string>();
                while (reader.Read())
                    list.Add(reader.GetString(0));
                return list;
            });
            // Both runs end with exactly the two positions, told apart by their texts.
            Assert.Equal(new[] { "erste", "zweite" }, texte);
        }
    }
}
