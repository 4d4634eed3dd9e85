/*
 * Reads every row of the ODBC table BST, groups the rows into orders keyed by the pair of EANFNO
 * and BSTLIF, and writes those orders and their positions into the MySQL tables Bestellung and
 * BestellungPosition. In the read phase, one thread walks the rows. It checks supplier, Auftrag
 * and payment terms through MySQL lookups and starts a background task for each position row to
 * resolve its article. Those tasks are awaited whenever a new order key begins and after the last
 * row. The insert phase then processes the orders in parallel: it finds or inserts each order and
 * position, and it links positions to matching AngebotAuftragPosition rows.
 */
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Threading.Tasks;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using SqlHandler = de.BrileTia.Data.ConnectionHandler<MySqlConnector.MySqlConnection, MySqlConnector.MySqlCommand, MySqlConnector.MySqlDataReader, MySqlConnector.MySqlTransaction, MySqlConnector.MySqlConnectionStringBuilder>;

namespace ODBCImporter
{
    partial class Program
    {
        /// <summary>
        /// Runs the read phase completely before the insert phase, so the insert phase sees fully
        /// built position lists.
        /// </summary>
        private static void ImportBestellungen(OdbcConnection odbcConnection)
        {
            Console.WriteLine("BST -> Bestellung...");

            // Each value pairs an order with its positions; only keys whose supplier and Auftrag
            // both exist are added.
            Dictionary<(long, long), Tuple<BestellungBase, List<BestellungPositionBase>>> bestellungen = new Dictionary<(long, long), Tuple<BestellungBase, List<BestellungPositionBase>>>();

            long max = 0;
            using (OdbcCommand command = new OdbcCommand("SELECT COUNT(*) FROM BST", odbcConnection))
            {
                // The row count is used only for the progress percentage; with zero rows the loop
                // never divides by it.
                max = command.ExecuteScalar().ChangeType<long>();
            }

            Console.WriteLine("Reading");
            int pos = 0;
            // Holds the article lookup tasks started since the most recent new order key; stays
            // null until the first new key is seen.
            List<Task> tasks = null;
            using (OdbcCommand command = new OdbcCommand("SELECT * FROM BST", odbcConnection))
            {
                using (OdbcDataReader reader = command.ExecuteReader())
                {
                    // Position tasks run concurrently and append to shared lists, so every append
                    // takes this lock.
                    object addLock = new object();
                    while (reader.Read())
                    {
                        Console.CursorLeft = 0;
                        // For example, row 50 of 200 gives 5000 / 200 = 25, printed as "025 %".
                        Console.Write(((++pos * 100) / max).ToString("000") + " %");

                        long? anfno = reader["EANFNO"].ChangeType<long?>();
                        if (anfno == null)
                            continue;
                        long? lfrno = reader["BSTLIF"].ChangeType<long?>();
                        if (lfrno == null)
                            continue;
                        // Grouping key for rows of the same order: the pair (EANFNO, BSTLIF), so
                        // different pairs never share one order.
                        var bhash = (anfno.Value, lfrno.Value);

                        BestellungBase best;
                        List<BestellungPositionBase> positionen;
                        if (!bestellungen.ContainsKey(bhash))
                        {
                            // Waiting here means that, apart from rows revisiting an older key,
                            // only the position tasks of one group are in flight at a time.
                            if (tasks != null)
                                Task.WaitAll(tasks.ToArray());

                            tasks = new List<Task>();

                            best = new BestellungBase
                            {
                                Datum = reader["DAT_BST"].ChangeType<DateTime?>() ?? DateTime.MinValue
                            };

                            string zahlungsBedingung = reader["BSTZB"]?.ToString();


                            Lieferant lieferant = SqlHandler.SqlExecuteMapSingle<Lieferant>("SELECT * FROM Lieferant WHERE idLieferant =" + lfrno.ToString());
                            if (lieferant != null)
                            {
                                PersonenAdresse adresse = de.BrileTia.WELDELIO.WWS.PersonenenAdresseHelper.GetStandartAdresse<Lieferant>(lieferant.ID);
                                if (adresse != null)
                                    adresse.CopyAdresseTo(best);
                                best.LieferantID = lfrno.Value;
                            }

                            // A row whose supplier is unknown is dropped without caching its key,
                            // so later rows with the same key repeat the lookups.
                            if (lieferant == null)
                                continue;

                            // Both existence checks run concurrently, and each writes a different
                            // property of the same order.
                            List<Task> auftragTask = new List<Task> {
                                Task.Run(() => {

                                     if (SqlHandler.SqlExecuteScalar<bool>("SELECT COUNT(*) > 0 FROM Auftrag WHERE idAuftrag=" + anfno.ToString()))
                                     best.AuftragID = anfno;
                                })
                            };

                            if (!string.IsNullOrWhiteSpace(zahlungsBedingung))
                            {
                                auftragTask.Add(Task.Run(() =>
                                {
                                    if (SqlHandler.SqlExecuteScalar<bool>("SELECT COUNT(*) > 0 FROM ZahlungsBedingungen WHERE Kuerzel=" + zahlungsBedingung.ToSQLValueString()))
                                        best.ZahlungsBedingung = zahlungsBedingung;
                                }));
                            }

                            if (auftragTask.Count > 0)
                                Task.WaitAll(auftragTask.ToArray());

                            // Orders whose EANFNO matches no Auftrag are skipped and, like unknown
                            // suppliers, are not cached.
                            if (!best.AuftragID.HasValue)
                                continue;

                            TrySetICreateInfo(best);

                            positionen = new List<BestellungPositionBase>();
                            bestellungen.Add(bhash, new Tuple<BestellungBase, List<BestellungPositionBase>>(best, positionen));

                        }
                        else
                        {
                            var ibest = bestellungen[bhash];
                            best = ibest.Item1;
                            positionen = ibest.Item2;
                        }

                        string tkz = reader["TKZ"].ChangeType<string>();
                        if (tkz == null)
                            continue;

                        string anfnoText = reader["ANFNO"]?.ToString();

                        if (anfnoText == null)
                            continue;

                        // The position number is the text after the first '|' in ANFNO; for
                        // example, "123| 4" gives 4, while text without '|' or with a non-numeric
                        // tail drops the row.
                        int ix = anfnoText.IndexOf('|');

                        if (ix < 0)
                            continue;

                        if (!int.TryParse(anfnoText.Substring(ix + 1).Trim(), out int position))
                            continue;

                        // A missing unit code becomes 0, and any code not contained in
                        // mengeneinheiten is stored as null.
                        int? meinheit = reader["BSTME"].ChangeType<int?>() ?? 0;
                        if (!mengeneinheiten.Contains(meinheit.Value))
                            meinheit = null;

                        // A missing quantity defaults to 1.
                        int menge = reader["BSTANZ"].ChangeType<int?>() ?? 1;

                        DateTime? lieferdatum = reader["DAT_L"].ChangeType<DateTime?>();

                        // Row values are copied into locals before this task starts, so the lambda
                        // does not read from the advancing reader.
                        tasks.Add(Task.Run(() =>
                        {
                            long? artikelID = SqlHandler.SqlExecuteScalar<long?>("SELECT idArtikel FROM Artikel WHERE TeilKennzeichnung=" + tkz.ToSQLValueString());

                            // Rows whose TKZ matches no article are dropped silently.
                            if (artikelID.HasValue)
                            {
                                BestellungPositionBase bestellungPositionBase = new BestellungPositionBase()
                                {
                                    ArtikelID = artikelID.Value,
                                    Position = position,
                                    Lieferdatum = lieferdatum
                                };

                                bestellungPositionBase.Kalkulation.Menge = menge;
                                bestellungPositionBase.Kalkulation.MengeneinheitID = meinheit == null ? (long?)null : (long)meinheit;

                                if (lieferdatum != null)
                                    bestellungPositionBase.MengeErhalten = menge;

                                lock (addLock)
                                    positionen.Add(bestellungPositionBase);
                            }
                        }));

                    }
                    // Waits for the last group's tasks so that every position list is complete
                    // before inserting begins.
                    if (tasks != null)
                        Task.WaitAll(tasks.ToArray());
                    Console.CursorLeft = 0;
                    Console.WriteLine("100 %");
                }
            }

            pos = 0;
            Console.WriteLine("Inserting");
            object consoleLock = new object();
            // Orders are handled in parallel; the shared counter pos is incremented only under
            // consoleLock.
            Parallel.ForEach(bestellungen.Values, Paralleloptions, (angebotEntry) =>
            {
                lock (consoleLock)
                {
                    Console.CursorLeft = 0;
                    Console.Write(((++pos * 100) / bestellungen.Count).ToString("000") + " %");
                }

                BestellungBase a = angebotEntry.Item1;
                // An existing order is matched by supplier and Auftrag. Otherwise the order is
                // inserted, and the value returned by that insert becomes its ID.
                a.ID = SqlHandler.SqlExecuteScalar<long?>("SELECT idBestellung FROM Bestellung WHERE Lieferant = " + a.LieferantID + " AND Auftrag=" + a.AuftragID.ToSQLValueString()) ?? 0;
                if (a.ID == 0)
                    a.ID = SqlHandler.SqlExecuteNonQuery(a.ToInsertBuilder());

                // Tracked per order, so positions sharing an article claim distinct existing rows.
                // For example, with existing rows 10 and 11 for article 5, three positions of
                // article 5 get 10, 11 and then 0, and the third is inserted.
                var matchedIds = new HashSet<long>();
                foreach (BestellungPositionBase position in angebotEntry.Item2)
                {
                    position.BestellungID = a.ID;
                    // A position is matched by order and article, skipping rows already matched
                    // by another position of this order.
                    position.ID = SqlHandler.SqlExecuteReader("SELECT idBestellungPosition FROM BestellungPosition WHERE Bestellung=" + a.ID + " AND Artikel=" + position.ArtikelID, reader =>
                    {
                        while (reader.Read())
                        {
                            var rowId = reader["idBestellungPosition"].ChangeType<long>();
                            if (!matchedIds.Contains(rowId))
                                return rowId;
                        }
                        return 0L;
                    });

                    // Every order reaching this phase has an AuftragID, because the read phase
                    // drops those without one.
                    if (a.AuftragID.HasValue)
                        position.AngebotAuftragPositionID = SqlHandler.SqlExecuteScalar<long?>("SELECT idAngebotAuftragPosition FROM AngebotAuftragPosition WHERE Auftrag=" + a.AuftragID + " AND Artikel = " + position.ArtikelID);


                    // Writes the order's supplier onto the matched offer/order position.
                    if (position.AngebotAuftragPositionID != null)
                        SqlHandler.SqlExecuteNonQuery("UPDATE AngebotAuftragPosition SET Lieferant=" + a.LieferantID + " WHERE idAngebotAuftragPosition = " + position.AngebotAuftragPositionID);

                    // An ID of 0 means no unclaimed row matched, so the position is inserted;
                    // otherwise the existing row is updated.
                    if (position.ID == 0)
                        position.ID = SqlHandler.SqlExecuteNonQuery(position.ToInsertBuilder());
                    else
                        SqlHandler.SqlExecuteNonQuery(position.ToUpdateBuilder());
                    // Records the ID so that later positions of this order with the same article
                    // skip this row.
                    matchedIds.Add(position.ID);
                }


            });
            Console.CursorLeft = 0;
            Console.WriteLine("100 %");
            // Counts the orders collected, including those that were updated rather than newly
            // inserted.
            Console.WriteLine(bestellungen.Count + " importiert");
        }

    }
}
