/*
 * Copies invoices, sub-article links, employees with their permissions, and tools from ODBC source
 * tables into MySQL tables through the generic ConnectionHandler. Each method reads one source
 * table row by row and resolves article part codes, customers, orders and suppliers to MySQL IDs
 * with single-value queries. Rows whose references cannot be resolved are left out.
 * ImportRechnungen gathers all invoices and positions in memory before writing, and resolves
 * positions in background tasks. ImportUnterartikel and ImportWerkzeug give the shared Import
 * helper a lambda that maps one source row to SQL value strings, listed in the same order as the
 * target column names passed with it.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Threading.Tasks;

namespace ODBCImporter
{
    partial class Program
    {
        /// <summary>
        /// Runs in two phases. The reading phase groups JUR rows into invoices and resolves their
        /// positions. The inserting phase then writes each invoice, followed by its positions, so a
        /// position can only be stored once its invoice has an ID.
        /// </summary>
        static void ImportRechnungen(OdbcConnection odbcConnection)
        {
            Console.WriteLine("JUR -> Rechnungen...");

            // Maps the pair (RECHNUM, KUNDNUM) to the invoice built from that pair's first
            // accepted row and to the list that collects its positions.
            Dictionary<(long, long), Tuple<RechnungBase, List<RechnungPositionBase>>> idToItemPair = new Dictionary<(long, long), Tuple<RechnungBase, List<RechnungPositionBase>>>();

            long count = 0;

            // The row count is used only for the percentage shown while reading.
            using(OdbcCommand cmd = new OdbcCommand("SELECT COUNT(*) FROM JUR", odbcConnection))
            {
                count = cmd.ExecuteScalar().ChangeType<long>();
            }

            Console.WriteLine("Reading");
            int cur = 0;
            // load into memory firste to reduce errors wile inserting
            using (OdbcCommand cmd = new OdbcCommand("SELECT * FROM JUR", odbcConnection))
            {
                using (OdbcDataReader reader = cmd.ExecuteReader())
                {



                    // Holds the lookup tasks of the invoice currently being filled. It stays null
                    // until the first new invoice key appears.
                    List<Task> positionTasks = null;
                    // One lock shared by all tasks that add to a positions list.
                    object addLock = new object();

                    while (reader.Read())
                    {
                        cur++;
                        Console.CursorLeft = 0;
                        // Integer percentage, zero-padded to three digits. For example, row 37 of
                        // 200 gives 3700 / 200 = 18, shown as "018 %".
                        Console.Write((cur * 100 / count).ToString("000") + " %");

                        // A row missing any of RECHNUM, EANFNO or KUNDNUM adds neither an invoice
                        // nor a position.
                        var tmpRechID = reader["RECHNUM"].ChangeType<long?>();

                        if (tmpRechID != null)
                        {
                            var auftragNum = reader["EANFNO"].ChangeType<long?>();
                            if (auftragNum != null)
                            {
                                var tmpKunde = reader["KUNDNUM"].ChangeType<long?>();
                                if (tmpKunde != null)
                                {
                                    // The grouping key comes from both the invoice number and the
                                    // customer number, so JUR rows that share both land in one
                                    // invoice. The key is the pair (RECHNUM, KUNDNUM) itself, so
                                    // different pairs always give different keys.
                                    var id = (tmpRechID.Value, tmpKunde.Value);

                                    List<RechnungPositionBase> positionen;
                                    RechnungBase rech;

                                    if (!idToItemPair.ContainsKey(id))
                                    {
                                        // Only the current task list is awaited after the loop.
                                        // The previous invoice's tasks must therefore finish here,
                                        // or the insert phase could start while they are still
                                        // adding positions.
                                        if(positionTasks != null)
                                        {
                                            Task.WaitAll(positionTasks.ToArray());
                                        }
                                        positionTasks = new List<Task>();



                                        rech = new Rechnung
                                        {
                                            ID = tmpRechID.Value,
                                            Datum = reader["RECHDAT"].ChangeType<DateTime?>().GetValueOrDefault(),
                                            FaelligAm = reader["FALL"].ChangeType<DateTime?>(),
                                           
                                        };

                                        TrySetICreateInfo(rech);

                                        // The customer must already exist in MySQL. When it does,
                                        // its standard address is copied onto the invoice.
                                        var kunde = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteMapSingle<Kunde>("SELECT * FROM Kunde WHERE idKunde =" + tmpKunde);

                                        if (kunde != null)
                                        {
                                            rech.KundeID = tmpKunde.Value;
                                            PersonenAdresse personenAdresse = PersonenenAdresseHelper.GetStandartAdresse<Kunde>(kunde.ID);
                                            if (personenAdresse != null)
                                                personenAdresse.CopyAdresseTo(rech);
                                        }

                                        // The key has not been added yet. Later rows with the same
                                        // pair repeat these checks, and they are skipped in the
                                        // same way while the customer is still missing.
                                        if (kunde == null)
                                            continue;


                                        // The invoice is linked to the order only if that order ID
                                        // exists in the Auftrag table.
                                        if (ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<bool>("SELECT COUNT(*) > 0 FROM Auftrag WHERE idAuftrag=" + auftragNum))
                                        {
                                            rech.AuftragID = auftragNum.Value;
                                        }

                                        // AuftragID is assigned only in the branch above. An
                                        // invoice still at 0 is dropped together with the row's
                                        // position.
                                        if (rech.AuftragID == 0)
                                            continue;

                                        positionen = new List<RechnungPositionBase>();

                                        idToItemPair.Add(id, new Tuple<RechnungBase, List<RechnungPositionBase>>(rech, positionen));
                                    }
                                    else
                                    {
                                        (rech, positionen) = idToItemPair[id];
                                    }

                                    string tkz = reader["TKZ"].ChangeType<string>();
                                    if (tkz != null)
                                    {
                                        string anfno = reader["ANFNO"]?.ToString();
                                        if (anfno != null)
                                        {
                                            // The position number is the text after the first '|',
                                            // trimmed. For example, "4711 | 3" gives position 3.
                                            // Rows without a '|', or with a non-numeric tail, add
                                            // no position.
                                            int pr = anfno.IndexOf('|');
                                            if (0 <= pr)
                                            {
                                                if (int.TryParse(anfno.Substring(pr + 1).Trim(), out var position))
                                                {
                                                    // A missing unit reads as 0. A unit not found in
                                                    // mengeneinheiten is stored as null instead of as an
                                                    // invalid ID.
                                                    int? mengeinheit = reader["MENGEIN"].ChangeType<int?>().GetValueOrDefault();
                                                    if (!mengeneinheiten.Contains(mengeinheit.Value))
                                                        mengeinheit = null;

                                                    // A missing quantity counts as 1.
                                                    var menge = reader["ANZ_J"].ChangeType<int?>() ?? 1;

                                                    // Missing material and additional-cost amounts
                                                    // become 0.
                                                    var ekMaterial = reader["JURGES_B"].ChangeType<decimal?>().GetValueOrDefault();
                                                    var zusatz1 = reader["JURBZK_B"].ChangeType<decimal?>().GetValueOrDefault();
                                                    var zusatz2 = reader["JURWZK_B"].ChangeType<decimal?>().GetValueOrDefault();

                                                    // The free text is the two text columns joined by a
                                                    // line break. A missing column leaves that side
                                                    // empty.
                                                    string text = reader["POSTX1"]?.ToString() + Environment.NewLine + reader["POSTX2"]?.ToString();

                                                    // Every row value is read into locals before the
                                                    // task starts, because the reader moves on to the
                                                    // next row while the task runs.
                                                    positionTasks.Add(Task.Run(() =>
                                                    {
                                                        var tmpArtikelId = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<long?>("SELECT idArtikel FROM Artikel WHERE TeilKennzeichnung=" + tkz.ToSQLValueString());

                                                        // An unknown part code, or an ID of 0, drops the
                                                        // position.
                                                        if (tmpArtikelId == null || tmpArtikelId == 0)
                                                            return;

                                                        // The position is kept only if the order has a
                                                        // position for this same article. That order
                                                        // position's ID becomes the link.
                                                        var rechrow = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<long?>("SELECT idAngebotAuftragPosition FROM AngebotAuftragPosition WHERE Auftrag=" + auftragNum + " AND Artikel=" + tmpArtikelId);

                                                        if (rechrow != null)
                                                        {
                                                            var pos = new RechnungPositionBase()
                                                            {
                                                                Position = position,
                                                                AngebotAuftragPositionID = rechrow.Value,
                                                                ArtikelID = tmpArtikelId.Value,
                                                                Freitext = text,

                                                                Kalkulation =
                                                                {
                                                                    Menge = menge,
                                                                    MengeneinheitID = mengeinheit,
                                                                    CalcRowMaterial =
                                                                        {
                                                                            Value = ekMaterial
                                                                        },
                                                                    Zusatzkosten1Value = zusatz1,
                                                                    Zusatzkosten2Value = zusatz2
                                                                }
                                                            };

                                                            // Several tasks of one invoice add to the same list
                                                            // at the same time. The list order therefore follows
                                                            // task completion, and the Position field carries
                                                            // the row's number.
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
                    }
                    // Waits for the last invoice's tasks, which no new key would otherwise await.
                    if (positionTasks != null)
                        Task.WaitAll(positionTasks.ToArray());
                    Console.CursorLeft = 0;
                    Console.WriteLine("100 %");
                }
            }

            cur = 0;

            Console.WriteLine("Inserting");

            object lockObj = new object();

            
            // Writes the invoices in dictionary order, and each invoice's positions right after
            // it.
            foreach (var (rech, positionen) in idToItemPair.Values)
            {
                lock (lockObj)
                {
                    cur++;
                    Console.CursorLeft = 0;
                    Console.Write((cur * 100 / idToItemPair.Count).ToString("000") + " %");
                }

                // An invoice already stored keeps its paid amount and date, which JUR does not
                // hold.
                var gespeichert = MappableObjectID.SelectAndMapSingle<RechnungBase>(rech.ID);
                if (gespeichert != null)
                {
                    rech.GezahlterBetragBrutto = gespeichert.GezahlterBetragBrutto;
                    rech.GezahlterBetragNetto = gespeichert.GezahlterBetragNetto;
                    rech.BezahltAm = gespeichert.BezahltAm;
                }

                // Writes the invoice under the ID taken from RECHNUM.
                rech.InsertOrUpdate<RechnungBase>();


                foreach (var pos in positionen)
                {
                    // Each position takes the ID of the invoice just written.
                    pos.RechnungID = rech.ID;
                    InsertUpdateKalkulation(pos);

                    // The pair of invoice and order position identifies a stored position. Running
                    // the import again therefore updates that row instead of adding a second one.
                    pos.ID = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<long?>("SELECT idRechnungsposition FROM Rechnungsposition WHERE Rechnung=" + rech.ID + " AND AngebotAuftragPosition=" + pos.AngebotAuftragPositionID) ?? 0;

                    // A new row takes the value returned by the insert as its ID. An existing row
                    // is updated in place.
                    if(pos.ID == 0)
                        pos.ID = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(pos.ToInsertBuilder());
                    else
                        ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(pos.ToUpdateBuilder());
                }
            }

            Console.CursorLeft = 0;
            Console.WriteLine("100 %");
            // The count is of invoices, not positions.
            Console.WriteLine(idToItemPair.Count + " importiert");
        }

        /// <summary>
        /// Turns POS rows into ArtikelLinks rows. Each row links a parent article (TKZ) to a
        /// sub-article (PTKZ) with a quantity (ME).
        /// </summary>
        static void ImportUnterartikel(OdbcConnection odbcConnection)
        {
            Import(odbcConnection, "POS", reader =>
            {
                string mtkz = reader["TKZ"]?.ToString();
                string ptkz = reader["PTKZ"]?.ToString();
                int? menge = reader["ME"].ChangeType<int?>();


                // The lambda yields null instead of values when either part code is blank or the
                // quantity is missing.
                if (string.IsNullOrWhiteSpace(mtkz) || string.IsNullOrWhiteSpace(ptkz) || menge == null)
                    return null;

                // Both part codes must resolve to article IDs. If either is unknown, the row
                // yields null.
                var firstId = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<long?>("SELECT idArtikel FROM Artikel WHERE TeilKennzeichnung=" + mtkz.ToSQLValueString());

                if (firstId == null)
                    return null;

                var secondId = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<long?>("SELECT idArtikel FROM Artikel WHERE TeilKennzeichnung=" + ptkz.ToSQLValueString());

                if (secondId == null)
                    return null;


                // The order of values matches the column names Oberartikel, Unterartikel, Menge.
                return new List<string>()
                {
                    firstId.ToSQLValueString(), secondId.ToSQLValueString(), menge.ToSQLValueString()
                };



            }, "ArtikelLinks", new string[] { "Oberartikel", "Unterartikel", "Menge" }, true);
        }

        /// <summary>
        /// Creates an employee for each ROT row that has a non-blank BEZ, unless one with that user
        /// name already exists. It then writes that employee's permission rows in one statement.
        /// </summary>
        static void ImportUsers(OdbcConnection odbcConnetion)
        {
            Console.WriteLine("ROT -> Mitarbeiter...");

            using (var cmd = new OdbcCommand("SELECT * FROM ROT", odbcConnetion))
            {
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string bez = reader["BEZ"]?.ToString();

                        if (string.IsNullOrWhiteSpace(bez))
                            continue;

                        // The user name matches an existing employee. When there is no match,
                        // GetValueOrDefault leaves the ID at 0.
                        var user = new User
                        {
                            Benutzername = bez,
                            Anzeigename = reader["Nome"]?.ToString(),
                            ID = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<long?>("SELECT idMitarbeiter FROM Mitarbeiter WHERE Benutzername = " + bez.ToSQLValueString()).GetValueOrDefault()
                        };
                        // Only new employees are inserted, with the returned value as their ID. An
                        // existing employee keeps its stored display name.
                        if (user.ID == 0)
                            user.ID = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(user.ToInsertBuilder());

                        // Every imported employee starts with these ten permission values.
                        var permissions = new HashSet<ulong>()
                        {
                            18446744071850611741,
                            18446744073592379602,
                            168339874894579604,
                            225332595785627422,
                            15264396158297089,
                            49379476322360676,
                            6945937498606145,
                            18446744073503027586,
                            18446744073003538665,
                            18446744071865236631

                        };

                        // Each call is given a ROT column name and a group of permission values.
                        // Groups overlap, for example H and Q share the same three values, and the
                        // HashSet keeps each value only once.
                        AddPermsIfSet(reader, permissions, "Y", new ulong[] { 18446744072798922387, 17189654542578158, 128315038674776878, 18446744072562764925 });
                        AddPermsIfSet(reader, permissions, "H", new ulong[] { 72769957595441206, 72769958861468390, 18446744073301100993 });
                        AddPermsIfSet(reader, permissions, "Q", new ulong[] { 72769957595441206, 72769958861468390, 18446744073301100993 });
                        AddPermsIfSet(reader, permissions, "B", new ulong[] { 101264532695740268, 18446744073650696936, 18446744071829133126, 42511775378546391 });
                        AddPermsIfSet(reader, permissions, "F", new ulong[] { 101264532695740268, 18446744071957906305, 116620561362004081, 18446744072813404139, 18446744073650696936, 18446744071829133126, 42511775378546391 });
                        AddPermsIfSet(reader, permissions, "G", new ulong[] { 18446744071957906305, 116620561362004081, 18446744072813404139, 18446744073650696936, 18446744071829133126, 42511775378546391 });
                        AddPermsIfSet(reader, permissions, "I", new ulong[] { 18446744073622483784, 169757093658006877, 18446744072965199962, 169757093105420498 });
                        AddPermsIfSet(reader, permissions, "E", new ulong[] { 18446744073650696936, 18446744071829133126, 42511775378546391 });
                        AddPermsIfSet(reader, permissions, "A", new ulong[] { 13600539169569910 });
                        AddPermsIfSet(reader, permissions, "C", new ulong[] { 18446744073243016647 });
                        AddPermsIfSet(reader, permissions, "D", new ulong[] { 18446744071876727191, 272636266198487209 });
                        AddPermsIfSet(reader, permissions, "J", new ulong[] { 37662591143542994, 37662590968564802, 37662590194989462 });
                        AddPermsIfSet(reader, permissions, "N", new ulong[] { 18446744073443976925 });




                        // A single REPLACE INTO statement per employee, with the columns
                        // idMitarbeiter and Permission.
                        var insert = new ReplaceIntoBuilder
                        {
                            TableName = new TableName("MitarbeiterRecht"),
                            Fields = new FieldCollection(new Field("idMitarbeiter"), new Field("Permission")),
                            Values = new List<IEnumerable<object>>()
                        };

                        // Adds one row (employee ID, permission) for each value. The base set
                        // means there are always at least ten rows.
                        foreach (var per in permissions)
                        {
                            insert.Values = insert.Values.Concat(new[]
                            {
                                new List<object>()
                                {
                                    user.ID, per
                                }
                            });
                        }

                        ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(insert);
                    }
                }
            }
        }

        /// <summary>
        /// Imports tools from WKZ into Werkzeug, skipping tools already stored for the same part
        /// code and name.
        /// </summary>
        static void ImportWerkzeug(OdbcConnection odbcConnection)
        {

            // Filled once, before the import, from the tools already in MySQL. Rows added during
            // this import do not go into it.
            var werkzeuge = new HashSet<string>();

            ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteReader("SELECT artikel.TeilKennzeichnung, Werkzeug.Bezeichnung FROM Werkzeug INNER JOIN artikel ON artikel.idArtikel = Werkzeug.Artikel", reader =>
            {
                while (reader.Read())
                {
                    // The key joins the part code and the name with no separator between them. For
                    // example, part code A1 with name B and part code A with name 1B both give
                    // "A1B".
                    var c = reader["TeilKennzeichnung"]?.ToString() + reader["Bezeichnung"]?.ToString();
                    if (!werkzeuge.Contains(c))
                    {
                        werkzeuge.Add(c);
                    }
                }
            });

            Import(odbcConnection, "WKZ", reader =>
            {

                // Rows without a tool name yield null.
                if (reader["WBEZ"] is DBNull)
                    return null;

                // Uses the same key form as above, built from WTKZ and WBEZ.
                if (werkzeuge.Contains(reader["WTKZ"]?.ToString() + reader["WBEZ"]?.ToString()))
                    return null;

                // The tool's part code must resolve to an article. Otherwise the row yields null.
                var artId = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<long?>("SELECT idArtikel FROM Artikel WHERE TeilKennzeichnung=" + reader["WTKZ"].ToString().ToSQLValueString());

                if (artId == null)
                    return null;



                // A supplier number that does not exist in Lieferant is written as null instead of
                // being kept.
                var lagerLieferant = reader["WLIF"].ChangeType<long?>();

                if (lagerLieferant != null)
                {
                    if (ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<int>("SELECT COUNT(*) FROM Lieferant WHERE idLieferant = " + lagerLieferant) <= 0)
                        lagerLieferant = null;
                }

                // The values follow the column order given below. A missing WANZ is written as 0.
                return new List<string>
            {
                reader["WBEZ"].ChangeTypeToSqlString<string>(),
                lagerLieferant.ToSQLValueString(),
                artId?.ToString(),
                reader["WDAT"].ChangeTypeToSqlString<DateTime?>(),
                reader["WPRUDAT"].ChangeTypeToSqlString<DateTime?>(),
                reader["WDM"].ChangeTypeToSqlString<decimal?>(),
                reader["WBEM1"].ChangeTypeToSqlString<string>(),
                reader["WANZ"].ChangeType<int?>().GetValueOrDefault().ToString()
            };
            }, "Werkzeug", new string[] { "Bezeichnung", "LagerLieferant", "Artikel", "Datum", "LetztePruefung", "Rechnungsbetrag", "Zusatztext", "Menge" }, false);
        }
    }
}
