/*
 * Copies three kinds of legacy records from an ODBC source into the MySQL tables behind the shared
 * static ConnectionHandler: supplier requests from UAN, supplier specialty assignments from LIEF,
 * and delivery notes with their positions from LFS. Supplier requests go through the shared Import
 * helper with a row-mapping lambda, the target table name and its field list. The specialty import
 * first caches the existing specialty names, then resolves each supplier's group fields through a
 * helper and writes the assignment rows. The delivery note import reads and groups all LFS rows in
 * memory first, resolving positions on background tasks. It then writes the grouped notes in
 * parallel.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS;
using de.BrileTia.WELDELIO.WWS.Objects;
using Microsoft.Win32;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ConnectionHandler = de.BrileTia.Data.ConnectionHandler<MySqlConnector.MySqlConnection, MySqlConnector.MySqlCommand, MySqlConnector.MySqlDataReader, MySqlConnector.MySqlTransaction, MySqlConnector.MySqlConnectionStringBuilder>;

namespace ODBCImporter
{
    partial class Program
    {
        /// <summary>
        /// The lambda runs once per UAN row. Returning null drops the row, and each guard below
        /// drops it for one reason. These are a missing request number, a missing supplier, an
        /// unknown supplier, a deleted offer, a blank TKZ, an unknown article and a missing offer
        /// position.
        /// </summary>
        private static void ImportLieferantenAnfragen(OdbcConnection odbcConnection)
        {
            Import(odbcConnection, "UAN",
                reader =>
                {
                    // EANFNO is used directly as the offer ID: the checks below compare it with
                    // idAngebot and AngebotAuftragPosition.Angebot.
                    if (reader["EANFNO"].ChangeType<long?>() is not
                      { } alteAnfrageID)
                    {
                        return null;
                    }

                    if (reader["UANLIF"].ChangeType<long?>() is not { } lieferantenid)
                    {
                        return null;
                    }

                    // The query yields true when no Lieferant row has this ID, so requests
                    // pointing at unknown suppliers are skipped.
                    if (ConnectionHandler.SqlExecuteScalar<bool>(
                      "SELECT COUNT(*) = 0 FROM Lieferant WHERE idLieferant = " +
                      lieferantenid))
                    {
                        return null;
                    }

                    if (ConnectionHandler.SqlExecuteScalar<bool>(
                      "SELECT COUNT(*) = 0 FROM Angebot WHERE idAngebot = " +
                      alteAnfrageID.ToSQLValueString()))
                    {
                        return null; //Angebot gelöscht
                    }

                    string alteTKZ = reader["TKZ"]?.ToString();

                    if (string.IsNullOrWhiteSpace(alteTKZ))
                    {
                        return null;
                    }

                    // The legacy part code TKZ is matched against Artikel.TeilKennzeichnung to get
                    // the article ID. A null result skips the row.
                    if (ConnectionHandler.SqlExecuteScalar<long?>
                          ("SELECT idArtikel FROM Artikel WHERE TeilKennzeichnung=" +
                           alteTKZ.ToSQLValueString()) is not
                        { } artikel)
                    {
                        return null;
                    }

                    // The offer position is found by the pair of offer and article; without one
                    // there is nothing to attach the request to.
                    if (ConnectionHandler
                        .SqlExecuteScalar<long?>(
                          "SELECT idAngebotAuftragPosition FROM AngebotAuftragPosition WHERE Angebot=" +
                          alteAnfrageID +
                          " AND Artikel = " + artikel) is not
                      { } angebotauftragPosition)
                    {
                        return null;
                    }

                    // The unit of measure comes from the Kalkulation joined to that position. It
                    // may be null and is assigned as it is.
                    var mengeneinheit =
                      ConnectionHandler.SqlExecuteScalar<long?>(
                        "SELECT Mengeneinheit FROM AngebotAuftragPosition INNER JOIN Kalkulation ON Kalkulation.idKalkulation = AngebotAuftragPosition.Kalkulation WHERE AngebotAuftragPosition.idAngebotAuftragPosition=" +
                        angebotauftragPosition);

                    var lieferantenanfrage = new LieferantenanfrageBase
                    {
                        AnfrageDatum = reader["DAT_UAN"].ChangeType<
                          DateTime?>(),
                        AngebotAuftragPositionsID =
                          angebotauftragPosition,
                        Freitext = reader["HINWEIS"]?.ToString(),
                        LieferantID = lieferantenid,
                        RueckmeldeDatum = reader["DAT_RML"].ChangeType<
                          DateTime?>()
                    };

                    // Quantity falls back to 1 when RMLANZ yields null.
                    lieferantenanfrage.Kalkulation.Menge =
                      reader["RMLANZ"].ChangeType<int?>() ?? 1;
                    lieferantenanfrage.Kalkulation.MengeneinheitID =
                      mengeneinheit;

                    // Looks for an existing request for the same position and supplier, so a
                    // re-run reuses its ID and calculation ID rather than adding a second request.
                    // Only the first row read is used, and the reader returns null when none
                    // exists.
                    var calcid = ConnectionHandler.SqlExecuteReader(
                      "SELECT idAngebotPositionLieferantenAnfrage, Kalkulation FROM AngebotPositionLieferantenAnfrage WHERE AngebotAuftragPosition=" +
                      angebotauftragPosition +
                      " AND Lieferant=" + lieferantenid,
                      r =>
                      {
                          return r.Read()
                            ? new
                              { calcID = r["Kalkulation"].ChangeType<long?>(),
                                  relationsID =r["idAngebotPositionLieferantenAnfrage"].ChangeType<long>()
                                  }
                            : null;
                      });
                    if (calcid != null)
                    {
                      lieferantenanfrage.ID = calcid.relationsID;
                        // A null Kalkulation column becomes 0 here.
                        lieferantenanfrage.Kalkulation.ID = calcid.calcID.GetValueOrDefault();
                    }

                    // The material cost and both additional cost values are copied straight from
                    // the RML columns without conversion to a per-unit value.
                    lieferantenanfrage.Kalkulation.CalcRowMaterial.Value =
                      reader["RMLBAS_B"].ChangeType<decimal?>();
                    lieferantenanfrage.Kalkulation.Zusatzkosten1Value =
                      reader["RMLBZK_B"].ChangeType<decimal?>();
                    lieferantenanfrage.Kalkulation.Zusatzkosten2Value =
                      reader["RMLWZK_B"].ChangeType<decimal?>();
                    // RMLGES_B is a total and PriceValue is per unit. For example, a total of 250
                    // with Menge 5 gives 50. A Menge of 0 divides by 1, so the total is kept
                    // unchanged and no DivideByZeroException is raised.
                    if (reader["RMLGES_B"].ChangeType<decimal?>()
                      is { } sum)
                    {
                        lieferantenanfrage.Kalkulation.PriceValue =
                            sum /
                            ((decimal)(lieferantenanfrage.Kalkulation.Menge == 0 ? 1 : lieferantenanfrage.Kalkulation.Menge));
                    }

                    // Status is set only once a request date exists: RueckmeldungMitAngebotErhalten when a reply date
                    // is also present, KeineRueckmeldungErhalten when it is not.
                    if (lieferantenanfrage.AnfrageDatum != null)
                    {
                        lieferantenanfrage.Status =
                          lieferantenanfrage.RueckmeldeDatum == null
                            ? LieferantenanfrageStatus.KeineRueckmeldungErhalten
                            : LieferantenanfrageStatus.RueckmeldungMitAngebotErhalten;
                    }

                    // Runs only for rows that passed every guard. The value list built afterwards
                    // with argument true is what Import receives for
                    // AngebotPositionLieferantenAnfrage.
                    InsertUpdateKalkulation(lieferantenanfrage);
                    return lieferantenanfrage.ToValueStringList(true);
                }, "AngebotPositionLieferantenAnfrage",
                MappableWWSObject.GetAllMapableFields<LieferantenanfrageBase>(true), true);
        }

        /// <summary>
        /// Each LIEF supplier gets up to three specialties, taken from GRP, GRP2 and GRP3. The name
        /// cache built first is handed to the lookup helper for every non-blank group.
        /// </summary>
        private static void ImportLieferantenFachgebiete(
          OdbcConnection odbcConnection)
        {
            Console.WriteLine("ImportLieferantenFachgebiete");

            //Prüfen, welche Fachgebiete sind schon vorhanden
            Dictionary<string, long> existing = new Dictionary<string, long>();
            Console.WriteLine("Lese vorhandene");
            ConnectionHandler.SqlExecuteReader("SELECT * FROM LieferantenFachgebiet", reader =>
            {
                while (reader.Read())
                {
                    // Names are keyed in upper case, so names that differ only in case share one
                    // entry. When several rows share a name, the first ID read wins and later
                    // duplicates are ignored.
                    var bezeichnung = reader["Bezeichnung"].ToString().ToUpper();
                    if (!existing.ContainsKey(bezeichnung))
                    {
                        existing.Add(bezeichnung, reader["idLieferantenFachgebiet"].ChangeType<long>());
                    }
                }
            });

            Console.WriteLine("Verarbeite Lieferanten...");
            long max = 0;
            // The row count is used only for the progress percentage.
            using (OdbcCommand odbcCommand = new OdbcCommand("SELECT COUNT(*) FROM LIEF", odbcConnection))
            {
                max = odbcCommand.ExecuteScalar().ChangeType<long>();
            }

            using (OdbcCommand odbcCommand =
              new OdbcCommand("SELECT LIEFNUM, GRP, GRP2, GRP3 FROM LIEF", odbcConnection))
            {
                using (OdbcDataReader reader = odbcCommand.ExecuteReader())
                {
                    int p = 0;
                    while (reader.Read())
                    {
                        Console.CursorLeft = 0;
                        // Integer percentage, for example p = 50 of max = 200 gives 25, printed as
                        // "025 %". Because p is incremented after printing, the last row shows
                        // slightly under 100.
                        long percent = (p * 100) / max;
                        Console.Write(percent.ToString("000") + " %");

                        long lieferantenID = reader["LIEFNUM"].ChangeType<long>();
                        // Values are trimmed, and a null or blank group after trimming is skipped
                        // below.
                        string part1 = reader["GRP"]?.ToString()?.Trim();
                        string part2 = reader["GRP2"]?.ToString()?.Trim();
                        string part3 = reader["GRP3"]?.ToString()?.Trim();
                        if (!string.IsNullOrWhiteSpace(part1))
                        {
                            long id = LeiferantenFachgebietInsertIfUnknownAndGetID(part1, existing);
                            // REPLACE INTO replaces a row that collides on a unique key instead of
                            // failing. Where a unique key covers the pair, re-runs and the same
                            // group appearing twice for one supplier leave a single assignment.
                            ConnectionHandler.SqlExecuteNonQuery(
                                "REPLACE INTO LieferantFachgebietZuordnung (Lieferant, Fachgebiet) VALUES (" + lieferantenID + "," + id + ")");
                        }
                        if (!string.IsNullOrWhiteSpace(part2))
                        {
                            long id = LeiferantenFachgebietInsertIfUnknownAndGetID(part2, existing);
                            ConnectionHandler.SqlExecuteNonQuery(
                                "REPLACE INTO LieferantFachgebietZuordnung (Lieferant, Fachgebiet) VALUES (" + lieferantenID + "," + id + ")");
                        }
                        if (!string.IsNullOrWhiteSpace(part3))
                        {
                            long id = LeiferantenFachgebietInsertIfUnknownAndGetID(part3, existing);
                            ConnectionHandler.SqlExecuteNonQuery(
                                "REPLACE INTO LieferantFachgebietZuordnung (Lieferant, Fachgebiet) VALUES (" + lieferantenID + "," + id + ")");
                        }

                        p++;
                    }
                    Console.WriteLine();
                }
            }




            // The printed number is the size of the name cache, not the number of assignment rows
            // written.
            Console.WriteLine(existing.Count.ToString() + " importiert/geändert");
        }

        /// <summary>
        /// Runs in two phases. Reading builds every note and its positions in memory, and inserting
        /// then writes them. Nothing is written to Lieferschein until all LFS rows have been read.
        /// </summary>
        private static void ImportLieferschein(OdbcConnection odbcConnection)
        {
            Console.WriteLine("LFS -> Lieferschein...");


            // Each entry pairs a note with its position list. Background tasks add to that list
            // during reading.
            Dictionary<(long, long), Tuple<LieferscheinBase, List<LieferscheinPositionBase>>> lieferscheine =
              new Dictionary<(long, long), Tuple<LieferscheinBase, List<LieferscheinPositionBase>>>();

            long max = 0;
            using (OdbcCommand odbcCommand = new OdbcCommand("SELECT COUNT(*) FROM LFS", odbcConnection))
            {
                max = odbcCommand.ExecuteScalar().ChangeType<long>();
            }

            Console.WriteLine("Reading");
            int pos = 0;
            // Holds the position lookups started since the last new note. Before a new note is set
            // up, all of them are awaited, so at most one batch of lookups is pending at a time.
            List<Task> tasks = null;
            using (OdbcCommand odbcCommand = new OdbcCommand("SELECT * FROM LFS", odbcConnection))
            {
                using (OdbcDataReader reader = odbcCommand.ExecuteReader())
                {
                    tasks = null;
                    object addLock = new object();
                    while (reader.Read())
                    {
                        Console.CursorLeft = 0;
                        // pos is incremented before dividing, so the last row prints 100.
                        Console.Write(((++pos * 100) / max).ToString("000") + " %");
                        var lsnum = reader["LSNUM"].ChangeType<long?>();
                        if (lsnum.HasValue)
                        {
                            var auftragNum = reader["EANFNO"].ChangeType<long?>();
                            if (auftragNum.HasValue)
                            {
                                var kundenNum = reader["KUNDNUM"].ChangeType<long?>();
                                if (kundenNum.HasValue)
                                {
                                    // Delivery notes are grouped by this key, so several LFS rows
                                    // that share LSNUM and KUNDNUM collect their positions under
                                    // one note. The key is the pair (LSNUM, KUNDNUM) itself, so
                                    // different pairs never share a note.
                                    var compoundKey = (lsnum.Value, kundenNum.Value);



                                    List<LieferscheinPositionBase> positionen = null;
                                    LieferscheinBase lieferschein;
                                    //Lieferschein schon vorhanden?
                                    if (!lieferscheine.ContainsKey(compoundKey))
                                    {
                                        //setup
                                        if (tasks != null) Task.WaitAll(tasks.ToArray());
                                        tasks = new List<Task>();
                                        // A missing LSDAT becomes DateTime.MinValue. The note's ID
                                        // is the legacy LSNUM, which phase two passes to
                                        // InsertOrUpdate.
                                        lieferschein = new LieferscheinBase { Datum = reader["LSDAT"].ChangeType<DateTime?>().GetValueOrDefault(DateTime.MinValue), ID = lsnum.Value };
                                        TrySetICreateInfo(lieferschein);
                                        //Kunde
#pragma warning disable CS0618 // Typ oder Element ist veraltet
                                        var kunde = ConnectionHandler.SqlExecuteMapSingle<Kunde>("SELECT * FROM Kunde WHERE idKunde =" +
                                                                                         kundenNum);
#pragma warning restore CS0618 // Typ oder Element ist veraltet
                                        // The customer's standard address, when there is one, is
                                        // copied onto the note along with the customer ID.
                                        if (kunde != null)
                                        {
                                            var address = PersonenenAdresseHelper.GetStandartAdresse<Kunde>(
                                                kunde.ID);
                                            address?.CopyAdresseTo(lieferschein);

                                            lieferschein.KundeID = kundenNum.Value;
                                        }
                                        // A row with an unknown customer is skipped before
                                        // anything is stored under its key. A later row with the
                                        // same key repeats the whole setup, including the customer
                                        // lookup.
                                        if (kunde is null)
                                        {
                                            continue;
                                        }


                                        //Auftrags ide verfügbar?
                                        if (ConnectionHandler.SqlExecuteScalar<bool>("SELECT COUNT(*) > 0 FROM Auftrag WHERE idAuftrag="
                                          + auftragNum))
                                        {
                                            lieferschein.AuftragID = auftragNum.Value;
                                        }

                                        // The check relies on AuftragID still being 0 when the
                                        // order lookup above did not assign it. Such notes are
                                        // skipped and never stored.
                                        if (lieferschein.AuftragID == 0)
                                        {
                                            continue;
                                        }

                                        positionen = new List<LieferscheinPositionBase>();

                                        lieferscheine.Add(compoundKey,
                                          new Tuple<LieferscheinBase, List<LieferscheinPositionBase>>(
                                            lieferschein, positionen));
                                    }
                                    else
                                    {
                                        // A later row for a known key reuses that note and appends
                                        // to its position list.
                                        var data = lieferscheine[compoundKey];
                                        lieferschein = data.Item1;
                                        positionen = data.Item2;
                                    }


                                    string value = null;
                                    // The position number is the text after the first '|' in
                                    // ANFNO. For example, "4711|3" gives 3. A value without '|' or
                                    // with a non-numeric tail adds no position.
                                    string alteTKZ = reader["TKZ"].ChangeType<string>();
                                    if (alteTKZ != null)
                                    {
                                        value = reader["ANFNO"]?.ToString();
                                        if (value != null)
                                        {
                                            int seperatoridx = value.IndexOf('|');
                                            if (0 <= seperatoridx &&
                                                int.TryParse(
                                                  value.Substring(seperatoridx + 1).Trim(),
                                                  out int position))
                                            {
                                                // The quantity is read from the reader before the
                                                // task starts, because the reader is only used on
                                                // this thread. It defaults to 1. All captured
                                                // variables are declared inside the loop body, so
                                                // each task sees its own row's values.
                                                int menge = reader["ANZ_I"].ChangeType<int?>().GetValueOrDefault(1);
                                                tasks.Add(Task.Run(() =>
                                                {
                                                    var artikel = ConnectionHandler.SqlExecuteScalar<long?>(
                                                      "SELECT idArtikel FROM Artikel WHERE TeilKennzeichnung=" +
                                                      alteTKZ.ToSQLValueString());
                                                    // An unknown part code yields no position for this
                                                    // row.
                                                    if (artikel == null)
                                                    {
                                                        return;
                                                    }

                                                    var angebotauftragPosition =
                                                      ConnectionHandler.SqlExecuteScalar<long?>(
                                                        "SELECT idAngebotAuftragPosition FROM AngebotAuftragPosition WHERE Auftrag=" +
                                                        auftragNum +
                                                        " AND Artikel=" + artikel);

                                                    // The unit is found through the same join as in the
                                                    // request import, here keyed by order and article
                                                    // instead of by position ID.
                                                    long? mengeneinheit = ConnectionHandler.SqlExecuteScalar<long?>("SELECT Mengeneinheit FROM AngebotAuftragPosition INNER JOIN Kalkulation ON Kalkulation.idKalkulation = AngebotAuftragPosition.Kalkulation WHERE AngebotAuftragPosition.Auftrag=" +
                                                                                               auftragNum +
                                                                                               " AND AngebotAuftragPosition.Artikel = " +
                                                                                               artikel);
                                                    // Without a matching order position no
                                                    // LieferscheinPositionBase is created, even when the
                                                    // unit was found.
                                                    if (angebotauftragPosition != null)
                                                    {
                                                        var pos = new LieferscheinPositionBase
                                                        {
                                                            AngebotAuftragPositionID =
                                                                angebotauftragPosition.Value,
                                                            Menge = menge,
                                                            MengeneinheitID = mengeneinheit,
                                                            Position = position
                                                        };

                                                        // Several tasks can append to the same position list
                                                        // at once, and List<T> gives no thread safety of its
                                                        // own, so each add takes the shared lock.
                                                        lock (addLock)
                                                        {
                                                            positionen.Add(pos);
                                                        }
                                                    }
                                                }));


                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Waits for the last batch of lookups so every position list is complete
                    // before phase two reads it.
                    if (tasks != null) Task.WaitAll(tasks.ToArray());
                    Console.CursorLeft = 0;
                    Console.WriteLine("100 %");
                }
            }

            pos = 0;
            Console.WriteLine("Inserting");
            object consoleLock = new object();
            // Notes are written in parallel with the shared Paralleloptions. The progress counter
            // is shared between threads, so it is updated under consoleLock.
            Parallel.ForEach(lieferscheine.Values, Paralleloptions, lieferscheinEntry =>
            {
                lock (consoleLock)
                {
                    Console.CursorLeft = 0;
                    Console.Write(((++pos * 100) / lieferscheine.Count).ToString("000") + " %");
                }
                var ls = lieferscheinEntry.Item1;
                // The note is saved first, so its ID is available to link each position.
                ls.InsertOrUpdate();
                foreach (var lf in lieferscheinEntry.Item2)
                {
                    lf.LieferscheinID = ls.ID;
                    // An existing position for the same note and offer position is reused; when
                    // none exists the ID becomes 0 and the position is inserted below.
                    lf.ID = ConnectionHandler.SqlExecuteScalar<long?>("SELECT idLieferscheinposition FROM Lieferscheinposition WHERE Lieferschein=" + ls.ID +
                                                     " AND AngebotAuftragPosition=" + lf.AngebotAuftragPositionID).GetValueOrDefault();
#pragma warning disable CS0618 // Typ oder Element ist veraltet
                    // A position is Total when its delivered Menge equals the quantity in the
                    // order position's Kalkulation, and Teil otherwise. For example, ordered 10
                    // and delivered 10 gives Total, while delivered 4 gives Teil.
                    lf.Typ = ConnectionHandler.SqlExecuteScalar<int>("SELECT Kalkulation.Menge FROM AngebotAuftragPosition INNER JOIN Kalkulation ON Kalkulation.idKalkulation = AngebotAuftragPosition.Kalkulation WHERE idAngebotAuftragPosition = " + lf.AngebotAuftragPositionID) == lf.Menge ? LieferscheinPositionTyp.
#pragma warning restore CS0618 // Typ oder Element ist veraltet
                        Total
                        :
#pragma warning disable CS0618 // Typ oder Element ist veraltet
                        LieferscheinPositionTyp.
#pragma warning restore CS0618 // Typ oder Element ist veraltet
                        Teil;
                    if (lf.ID == 0)
                    {
                        // The return value of the insert call is stored as the position's ID.
                        lf.ID = ConnectionHandler.SqlExecuteNonQuery(lf.ToInsertBuilder(false));
                    }
                    else
                    {
                        ConnectionHandler.SqlExecuteNonQuery(lf.ToUpdateBuilder(false));
                    }
                }
            });

            Console.CursorLeft = 0;
            Console.WriteLine("100 %");
            // Counts every stored note, including notes whose position list stayed empty.
            Console.WriteLine(lieferscheine.Count.ToString() + " importiert");
        }
    }
}
