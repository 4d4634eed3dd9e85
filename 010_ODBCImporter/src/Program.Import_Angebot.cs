/*
 * Loads legacy quote and order rows from an ODBC source and writes them as quotes, orders and
 * positions through the MySQL handler. The ODBC overload counts the ANG rows and passes a reader
 * to the reader overload. That overload groups rows by EANFNO into one tuple of quote, optional
 * order and position list per key, and builds positions on worker tasks. The write method then
 * stores each tuple in parallel: first the quote, then the order if any position was ordered, then
 * each position with its calculation. The write step expects the dictionary filled by the read
 * step.
 */
using de.BrileTia.Core;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Db = de.BrileTia.Data.ConnectionHandler<MySqlConnector.MySqlConnection, MySqlConnector.MySqlCommand, MySqlConnector.MySqlDataReader, MySqlConnector.MySqlTransaction, MySqlConnector.MySqlConnectionStringBuilder>;

namespace ODBCImporter
{
    internal partial class Program
    {
        /// <summary>
        /// Replaces the caller's dictionary through the ref parameter, so any content passed in is
        /// discarded.
        /// </summary>
        private static void ImportAngebotAuftragRead(OdbcConnection odbcConnection, ref Dictionary<long, Tuple<AngebotBase, AuftragBase, List<AngebotAuftragPositionBase>>> angebote)
        {
            long count = 0;
            using (var cmd = new OdbcCommand("SELECT COUNT(*) FROM ANG", odbcConnection))
            {
                // The row count is read first so that the dictionary and the progress display can
                // be sized before the rows are read.
                count = cmd.ExecuteScalar().ChangeType<long>();
            }
            // The 100 extra slots are only headroom for the capacity; for example 5000 rows give
            // an initial capacity of 5100.
            angebote = new Dictionary<long, Tuple<AngebotBase, AuftragBase, List<AngebotAuftragPositionBase>>>((int)count + 100);

            Console.WriteLine("Reading");
            using (var cmd = new OdbcCommand("SELECT * FROM ANG", odbcConnection))
            using (var reader = cmd.ExecuteReader())
                ImportAngebotAuftragRead(reader, count, angebote);
        }

        /// <summary>
        /// Reads the ANG rows of the reader into angebote (count rows are expected).
        /// </summary>
        internal static void ImportAngebotAuftragRead(DbDataReader reader, long count, Dictionary<long, Tuple<AngebotBase, AuftragBase, List<AngebotAuftragPositionBase>>> angebote)
        {
            // Rows are read on this thread, while positions are built on tasks; a task list
            // collects the tasks for the positions of the current quote.
            using (var progress = new ConsoleProgress(count))
            {
                List<Task> task = null;
                var addLock = new object();
                while (reader.Read())
                {
                    progress.Increment();
                    var status = reader["STATUS"].ChangeType<int?>();
                    var anfragenummer = reader["ANFNO"]?.ToString();
                    var idAngebotauftragposition = reader["EANFNO"].ChangeType<long?>();
                    // Rows without EANFNO cannot be grouped under a quote and are skipped.
                    if (!idAngebotauftragposition.HasValue)
                        continue;

                    // ANFNO must hold a request number and an integer position separated by a
                    // pipe; for example "A123 | 4" gives request number "A123" and position 4.
                    // Rows with a null ANFNO, no pipe or a non-numeric suffix are skipped.
                    if (anfragenummer?.IndexOf('|') is int i && i >= 0 && int.TryParse(anfragenummer.Substring(i + 1).Trim(), out var position))
                        anfragenummer = anfragenummer.Substring(0, i).Trim();
                    else
                        continue;

                    AngebotBase angebot;
                    AuftragBase auftrag = null;
                    List<AngebotAuftragPositionBase> angebotPositionen;
                    // Only the first row of each EANFNO builds the quote header; later rows with
                    // the same key reuse the stored tuple and add only positions.
                    if (!angebote.ContainsKey(idAngebotauftragposition.Value))
                    {
                        // Before a new quote starts, all position tasks of the previous one are
                        // awaited, so at most one batch of tasks is pending at a time.
                        if (task is not null)
                            Task.WaitAll(task.ToArray());
                        task = new List<Task>();

                        angebot = new AngebotBase
                        {
                            ID = idAngebotauftragposition.Value,
                            AngebotAuftragNummer = idAngebotauftragposition,
                            Type = idAngebotauftragposition.Value >= 90000 ? AngebotAuftragType.Auftrag : AngebotAuftragType.Angebot,
                            FaelligAm = reader["TERMIN"].ChangeType<DateTime?>(),
                            ErfassungsDatum = reader["DAT_ERF"].ChangeType<DateTime?>() ?? DateTime.MinValue,
                            AnfrageDatum = reader["DAT_ANF"].ChangeType<DateTime?>() ?? DateTime.MinValue,
                            AnfrageNummer = anfragenummer
                        };

                        // Legacy STATUS is folded into quote statuses. Null and unlisted codes
                        // fall back to Erstellt.
                        if (status.HasValue)
                            switch (status)
                            {
                                case 1:
                                case 2:
                                case 10:
                                    angebot.Status = AngebotStatus.Erstellt;
                                    break;
                                case 3:
                                    angebot.Status = AngebotStatus.AnfragenErstellt;
                                    break;
                                case 4:
                                    angebot.Status = AngebotStatus.AngebotVersendet;
                                    break;
                                case 5:
                                case 6:
                                case 7:
                                case 8:
                                case 9:
                                    angebot.Status = AngebotStatus.AngebotAngenommen;
                                    break;
                                default:
                                    angebot.Status = AngebotStatus.Erstellt;
                                    break;
                            }
                        else
                            angebot.Status = AngebotStatus.Erstellt;

                        // An order is built only when the row has a customer number and the
                        // customer is found; otherwise the tuple's order stays null and the quote
                        // keeps no KundeID.
                        var kundenummber = reader["KUNDNUM"].ChangeType<long?>();
                        if (kundenummber is not null)
                        {
                            if (Lookups.KundeByID.TryGetFirst(kundenummber.Value, out Kunde kunde))
                            {
                                kunde = Db.SqlExecuteMapSingle<Kunde>("SELECT * FROM Kunde WHERE idKunde =" + kundenummber.ToString());

                                if (kunde is not null)
                                {
                                    if (Lookups.KundenAdresseByKundenNummer.TryGetFirst(kunde.ID, out PersonenAdresseBase kundeneAdresse))
                                        kundeneAdresse.CopyAdresseTo(angebot);

                                    angebot.KundeID = kundenummber;

                                    auftrag = new AuftragBase
                                    {
                                        AngebotAuftragNummer = idAngebotauftragposition,
                                        KundeID = kundenummber.Value,
                                        Datum = reader["DAT_AUF"].ChangeType<DateTime?>() ?? DateTime.MinValue,
                                        AnfrageNummer = angebot.AnfrageNummer,
                                        Type = angebot.Type
                                    };
                                    // STATUS maps to the order status as follows: 6 gives
                                    // Ausgeliefert, 7 to 9 give Geschlossen, and null or any other
                                    // code gives Erstellt.
                                    switch (reader["STATUS"].ChangeType<int?>())
                                    {
                                        case 6:
                                            auftrag.Status = AuftragStatus.Ausgeliefert;
                                            break;
                                        case 7:
                                        case 8:
                                        case 9:
                                            auftrag.Status = AuftragStatus.Geschlossen;
                                            break;
                                        default:
                                            auftrag.Status = AuftragStatus.Erstellt;
                                            break;
                                    }
                                }
                            }
                        }

                        angebotPositionen = new List<AngebotAuftragPositionBase>();
                        angebote.Add(idAngebotauftragposition.Value, new Tuple<AngebotBase, AuftragBase, List<AngebotAuftragPositionBase>>(angebot, auftrag, angebotPositionen));
                    }
                    else
                    {
                        var t = angebote[idAngebotauftragposition.Value];
                        angebot = t.Item1;
                        auftrag = t.Item2;
                        angebotPositionen = t.Item3;
                    }



                    // A row without TKZ still creates or reuses the quote header but adds no
                    // position.
                    var tkz = reader["TKZ"].ChangeType<string>();
                    if (tkz is null)
                        continue;

                    // A missing MKZ is treated as 0; any unit code not found in mengeneinheiten is
                    // stored as null instead.
                    int? meinheit = reader["MKZ"].ChangeType<int?>() ?? 0;

                    if (!mengeneinheiten.Contains(meinheit.Value))
                        meinheit = null;

                    // A missing quantity counts as 1.
                    var menge = reader["ANZAHL"].ChangeType<int?>() ?? 1;

                    var ekPreis = reader["ANGBAS_B"].ChangeType<decimal?>();
                    var zusazukosten = reader["ANGBZK_B"].ChangeType<decimal?>();
                    var gesamtkosten = reader["ANGGES_B"].ChangeType<decimal?>();

                    var auftragErhalten = reader["G_MARK"].ChangeType<bool?>();

                    // The quote text and order text are each built by joining two columns; a null
                    // column adds nothing.
                    var freitextangebot = reader["ANFBEM"]?.ToString() + reader["ANGBEM"]?.ToString();
                    var firetextauftrag = reader["AUFTXT"]?.ToString() + reader["AUFBEM"]?.ToString();
                    var guetepruefung = reader["GPCODE"]?.ToString();
                    var verpackung = reader["VERP"]?.ToString();

                    // All reader values are copied into locals declared inside the loop before the
                    // task starts. Each task therefore keeps its own row's values even though the
                    // reader moves on.
                    task.Add(Task.Run(() =>
                    {

                        // Positions whose TKZ matches no article are dropped without notice.
                        if (Lookups.ArtikelByTKZ.TryGetFirst(tkz, out ArtikelBase artikel))
                        {
                            var frextList = new List<string>();
                            if (!string.IsNullOrWhiteSpace(freitextangebot))
                                frextList.Add("Angebotfreitext: " + freitextangebot);
                            if (!string.IsNullOrWhiteSpace(firetextauftrag))
                                frextList.Add("Auftragfreitext: " + firetextauftrag);
                            if (!string.IsNullOrWhiteSpace(verpackung))
                                frextList.Add("Verpackung: " + verpackung);

                            var ap = new AngebotAuftragPositionBase
                            {
                                ArtikelID = artikel.ID,
                                Position = position,
                                AuftragErhalten = auftragErhalten ?? false,
                                Freitext = string.Join(Environment.NewLine, frextList),
                                GuetePruefung = guetepruefung
                            };
                            ap.Kalkulation.Menge = menge;
                            ap.Kalkulation.CalcRowMaterial.Value = ekPreis;
                            ap.Kalkulation.Zusatzkosten1Value = zusazukosten;
                            if (gesamtkosten is not null)
                                ap.Kalkulation.PriceValue = gesamtkosten / (menge == 0 ? 1 : menge);
                            ap.Kalkulation.MengeneinheitID = meinheit;
                            // A production status is set only for ordered positions that have a
                            // price and whose quote has an order. STATUS 6 maps to waiting, 7 to
                            // in production, 8 and 9 to finished, and anything else to Erstellt.
                            if (ap.AuftragErhalten && ap.Kalkulation.PriceValue.HasValue && auftrag != null)
                                switch (status)
                                {
                                    case 6:
                                        ap.Produktionsstatus = AuftragPositonStatus.AufVerarbeitungWarten;
                                        break;
                                    case 7:
                                        ap.Produktionsstatus = AuftragPositonStatus.InProuktion;
                                        break;
                                    case 8:
                                    case 9:
                                        ap.Produktionsstatus = AuftragPositonStatus.Fertig;
                                        break;
                                    default:
                                        ap.Produktionsstatus = AuftragPositonStatus.Erstellt;
                                        break;
                                }

                            // A single lock guards the list adds, because tasks of the same quote
                            // append to the same list concurrently.
                            lock (addLock)
                                angebotPositionen.Add(ap);
                        }
                    }));
                }
                // The last quote's tasks are awaited here, so every position is in the dictionary
                // before the method returns.
                if (task is not null)
                    Task.WaitAll(task.ToArray());
            }
        }

        /// <summary>
        /// Returns how many entries caused at least one successful insert or update; each entry
        /// adds at most 1.
        /// </summary>
        private static int ImportAngebotAuftragWrite(Dictionary<long, Tuple<AngebotBase, AuftragBase, List<AngebotAuftragPositionBase>>> angebote)
        {
            int insertCount = 0;
            Console.WriteLine("Inserting");

            using (var progress = new ConsoleProgress(angebote.Count))
            {
                // Entries are processed concurrently with the shared parallel options, so the
                // database calls of different quotes overlap and the counter is raised with
                // Interlocked.
                Parallel.ForEach(angebote.Values, Paralleloptions, entry =>
                {
                    progress.Increment();
                    bool insertCounted = false;

                    var angebot = entry.Item1;
                    TrySetICreateInfo(angebot);
                    // A quote that has positions is always stored as Erstellt, overriding
                    // the status read from STATUS.
                    if (entry.Item3.Count > 0)
                        angebot.Status = AngebotStatus.Erstellt;
                    if (entry.Item3 is null)
                        angebot.Status = AngebotStatus.AnfragenErstellt;
                    // The insertCounted flag makes sure the quote and the order of one entry
                    // together add at most 1 to the counter.
                    if (angebot.InsertOrUpdate() && !insertCounted)
                    {
                        Interlocked.Increment(ref insertCount);
                        insertCounted = true;
                    }


                    AuftragBase auftrag = null;
                    // KundeID is set only in the read step's branch that also creates the order,
                    // so entry.Item2 is non-null whenever this branch runs.
                    if (angebot.KundeID != null)
                    {
                        // An order is written only when at least one position is marked as
                        // ordered. An existing order row for the quote is reused; otherwise a new
                        // one takes the quote's ID.
                        if (entry.Item3.Count(i => i.AuftragErhalten) > 0)
                        {
                            auftrag = Db.SqlExecuteMapSingle<AuftragBase>($"SELECT * FROM Auftrag WHERE Angebot={angebot.ID}");
                            if (auftrag is null)
                            {
                                auftrag = new AuftragBase
                                {
                                    AngebotID = angebot.ID,
                                    ID = angebot.ID,
                                    AngebotAuftragNummer = angebot.AngebotAuftragNummer,
                                };
                                TrySetICreateInfo(auftrag);
                            }

                            auftrag.AnfrageNummer = entry.Item2.AnfrageNummer;
                            auftrag.Status = entry.Item2.Status;
                            auftrag.KundeID = entry.Item2.KundeID;
                            auftrag.Datum = entry.Item2.Datum;
                            angebot.CopyAdresseTo(auftrag);

                            // With more than one position past Erstellt the order becomes
                            // Ausgeliefert; for example two finished positions give a count of 2
                            // and change the status, while one keeps the mapped status.
                            if (entry.Item3.Count(i => i.Produktionsstatus != AuftragPositonStatus.Erstellt) > 1)
                                auftrag.Status = AuftragStatus.Ausgeliefert;

                            if (auftrag.InsertOrUpdate() && !insertCounted)
                            {
                                Interlocked.Increment(ref insertCount);
                                insertCounted = true;
                            }
                        }
                    }

                    // This set holds the IDs already assigned within this quote, so two positions
                    // with the same article cannot both map to one existing row.
                    var matchedIds = new HashSet<long>();
                    foreach (var position in entry.Item3)
                    {

                        position.AngebotID = angebot.ID;
                        position.AuftragID = auftrag?.ID;

                        // An existing position is matched by quote and article, skipping rows
                        // already matched by another position of this quote. Its position ID
                        // and calculation ID are taken over, so repeated runs update rows instead
                        // of duplicating them.
                        var t = Db.SqlExecuteReader<Tuple<long?, long?>>("SELECT idAngebotAuftragPosition, Kalkulation FROM AngebotAuftragPosition WHERE Angebot=" + angebot.ID.ToString() + " AND Artikel=" + position.ArtikelID.ToString(),
                            reader =>
                            {
                                while (reader.Read())
                                {
                                    var rowId = reader["idAngebotAuftragPosition"].ChangeType<long?>();
                                    if (rowId.HasValue && matchedIds.Contains(rowId.Value))
                                        continue;
                                    return new Tuple<long?, long?>(rowId,
                                                                  reader[@"Kalkulation"].ChangeType<long?>());
                                }
                                // A null result means the query found no unmatched row, and the
                                // position is then treated as new.
                                return null!;
                            });

                        if (t != null && t.Item1.HasValue)
                        {
                            position.ID = t.Item1.Value;
                            // A missing calculation reference becomes 0.
                            position.Kalkulation.ID = t.Item2 ?? 0;
                        }
                        // The calculation is written after any existing position and calculation
                        // IDs have been taken over, and before the position row itself.
                        InsertUpdateKalkulation(position);

                        // An ID of 0 means no existing row was matched, so the position is
                        // inserted and the value returned by the insert call is stored as its ID;
                        // otherwise the matched row is updated.
                        if (position.ID == 0)
                            position.ID = Db.SqlExecuteNonQuery(position.ToInsertBuilder());
                        else
                            Db.SqlExecuteNonQuery(position.ToUpdateBuilder());
                        // Recording the ID here makes later positions of the same quote and
                        // article skip this row.
                        matchedIds.Add(position.ID);
                    }
                });
            }

            // The count is read only after Parallel.ForEach has returned, so every increment is
            // included.
            return insertCount;
        }
    }
}
