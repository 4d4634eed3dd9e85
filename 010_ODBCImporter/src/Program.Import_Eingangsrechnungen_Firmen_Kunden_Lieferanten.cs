/*
 * Copies legacy ODBC tables into the application database: incoming invoices from WEM, company
 * data from FIRM, and customers and suppliers from KUND and LIEF. Each importer counts the source
 * rows for its progress display, reads every row into memory, and then writes the results. The
 * invoice import resolves suppliers, orders, cost centres, articles, order positions and existing
 * invoices through the prefilled Lookups collections. It also updates the order positions it
 * matched. Customers and suppliers go through Import with a row-mapping callback and then through
 * ImportAnsprechpartnerUndAdresse.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Threading.Tasks;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using MySqlConnector;
using static de.BrileTia.Data.ConnectionHandler;

namespace ODBCImporter
{
    partial class Program
    {
        /// <summary>
        /// Reads every WEM row into groups keyed by supplier and invoice number, writes one invoice
        /// per group, and then saves the order positions whose calculation was overwritten along
        /// the way.
        /// </summary>
        private static void ImportEingangsrechnungen(OdbcConnection odbcConnection)
        {
            Console.WriteLine("WEM -> Eingangsrechnungen...");
            long maximum = 0;
            using (OdbcCommand maxCountCmd = new OdbcCommand("SELECT COUNT(*) FROM WEM", odbcConnection))
            {
                // The count only sets the progress maximum; rows skipped later still advance the
                // progress bar.
                maximum = maxCountCmd.ExecuteScalar().ChangeType<long>();
            }

            Console.WriteLine("Reading");
            // Maps supplier number to invoice number to rows; each inner list becomes exactly one
            // invoice record.
            var eingangsrechnungen = new Dictionary<long, Dictionary<string, List<EingangsRechnungBase>>>();
            // Collects order positions changed while reading so they can be saved in one call
            // after all invoices are written.
            var geaendertePositionen = new List<BestellungPositionBase>();

            using (ConsoleProgress progress = new ConsoleProgress(maximum))
            using (OdbcCommand cmd = new OdbcCommand("SELECT * FROM WEM", odbcConnection))
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    progress.Increment();
                    long? eangfo = reader["EANFNO"].ChangeType<long?>();
                    long? lieferantNummer = reader["WEMLIF"].ChangeType<long?>();
                    // Rows without EANFNO or WEMLIF, or whose supplier is not in Lookups, are
                    // dropped entirely.
                    if (eangfo is null || 
                        lieferantNummer is null || 
                        !Lookups.LieferantByID.TryGetFirst(lieferantNummer.Value, out var lieferant))
                        continue;

                    // The order key is built from supplier number plus EANFNO; when nothing
                    // matches, bestellung is null and the invoice is still imported without an
                    // order link.
                    Bestellung bestellung = Lookups.BestellungByLieferantAndAngebotAuftragNummer[Lookups.MakeBestellungKey(lieferantNummer.Value, eangfo.Value)].FirstOrDefault();

                    long? kostenstelleid = reader["WEMKOA"].ChangeType<long?>();
                    Kostenstelle kostenstelle = null;
                    if (kostenstelleid != null)
                        kostenstelle = Lookups.KostenstelleByID[kostenstelleid.Value].FirstOrDefault();

                    // Null WEMGES_B and FGSKTPRZ become 0, while DAT_WEM is converted to a
                    // non-nullable DateTime.
                    EingangsRechnungBase eingangsrechnung = new EingangsRechnungBase()
                    {
                        LieferantID = lieferantNummer.Value,
                        BestellungID = bestellung?.ID,
                        Date = reader["DAT_WEM"].ChangeType<DateTime>(),
                        DueOn = reader["WEMFAL"].ChangeType<DateTime?>(),
                        Price = reader["WEMGES_B"].ChangeType<decimal?>() ?? 0,
                        Rechnungsnummer = reader["BEARB"].ChangeType<string>(),
                        Skonto = reader["FGSKTPRZ"].ChangeType<double?>() ?? 0,
                        KostenstelleID = kostenstelle?.ID,
                    };

                    if (!eingangsrechnungen.TryGetValue(lieferantNummer.Value, out var byLieferantsrechnungsnummer))
                    {
                        byLieferantsrechnungsnummer = new Dictionary<string, List<EingangsRechnungBase>>();
                        eingangsrechnungen.Add(lieferantNummer.Value, byLieferantsrechnungsnummer);
                    }
                    // A null invoice number is stored under the empty string, so all such rows of
                    // one supplier merge into a single invoice.
                    if (!byLieferantsrechnungsnummer.TryGetValue(eingangsrechnung.Rechnungsnummer ?? string.Empty, out var list))
                    {
                        list = new List<EingangsRechnungBase>();
                        byLieferantsrechnungsnummer.Add(eingangsrechnung.Rechnungsnummer ?? string.Empty, list);
                    }
                    list.Add(eingangsrechnung);
                    // Only rows linked to an order can touch an order position, found by order ID
                    // plus the article resolved from TKZ.
                    if (eingangsrechnung.BestellungID != null)
                    {
                        string artikelTKZ = reader["TKZ"].ChangeType<string>();
                        ArtikelBase artikel = Lookups.ArtikelByTKZ[artikelTKZ].FirstOrDefault();
                        if (artikel != null)
                        {
                            if (Lookups.BestellungPositionenByBestellungAndArtikelID.TryGetFirst(Lookups.MakeBestellungPositionKey(eingangsrechnung.BestellungID.Value, artikel.ID), out var bestellungPosition))
                            {
                                // The row total WEMGES_B is written as a net total price (unit
                                // type Total), not a unit price. A position matched by several
                                // rows is added once per row, and the last row's values remain.
                                bestellungPosition.Kalkulation.PriceValue = reader["WEMGES_B"].ChangeType<decimal?>();
                                bestellungPosition.Kalkulation.PriceUnitType = KalkulationZuschlagTyp.Total;
                                bestellungPosition.Kalkulation.PriceValueType = EinzelpreisTyp.Netto;
                                bestellungPosition.Kalkulation.Zusatzkosten1Value = reader["WEMBZK_B"].ChangeType<decimal?>();
                                bestellungPosition.Kalkulation.Zusatzkosten1ValueType = EinzelpreisTyp.Netto;
                                bestellungPosition.Kalkulation.Zusatzkosten2Value = reader["WEMWZK_B"].ChangeType<decimal?>();
                                bestellungPosition.Kalkulation.Zusatzkosten2ValueType = EinzelpreisTyp.Netto;
                                var menge = reader["WEMANZ"].ChangeType<int?>();
                                // Menge keeps its previous value when WEMANZ is null.
                                if (menge != null)
                                    bestellungPosition.Kalkulation.Menge = menge.Value;
                                geaendertePositionen.Add(bestellungPosition);
                            }
                        }
                    }
                }
            }

            Console.WriteLine("Insert...");
            using (var progress2 = new ConsoleProgress())
            {
                // The maximum is the number of invoice groups, not source rows, so progress counts
                // invoices written.
                progress2.Max = eingangsrechnungen.Values.Sum(d => d.Values.Count);

                // Suppliers run in parallel, but all invoice groups of one supplier are handled in
                // sequence on the same worker; progress2 and the SQL calls are used from several
                // threads at once.
                Parallel.ForEach(eingangsrechnungen, lieferantGruppe =>
                {
                    foreach (var nrGruppe in lieferantGruppe.Value)
                    {
                        progress2.Increment();

                        // Example: three rows of invoice R1 priced 100, 50 and 25 give gesPrice
                        // 175 on one record.
                        Money gesPrice = new Money();
                        Money gesPayd = new Money();
                        foreach (var eingangsrechnung in nrGruppe.Value)
                        {
                            gesPrice += eingangsrechnung.Price;
                            // PayedAmount is never set while reading, so every row adds 0 here and
                            // a new invoice stores a PayedAmount of zero.
                            gesPayd += eingangsrechnung.PayedAmount ?? (Money)0m;
                        }

                        // An existing invoice with the same supplier and invoice number is reused
                        // and its price overwritten with the summed total, keeping its paid
                        // amount; only when none exists does the first row of the group become
                        // the new record.
                        if (!Lookups.EingangsRechnungByLieferantAndRechnungsnummer.TryGetFirst(Lookups.MakeEingangsrechnungKey(lieferantGruppe.Key, nrGruppe.Key), out EingangsRechnungBase eingangsRechnung))
                        {
                            // For a new invoice, date, due date, skonto, order and cost centre all
                            // come from the group's first row; the other rows contribute only
                            // their price.
                            eingangsRechnung = nrGruppe.Value[0];
                            eingangsRechnung.ErstelltAm = DateTime.Now;
                            eingangsRechnung.ErstelltVonMitarbeiter = ImportUser.ID;
                        }

                        eingangsRechnung.Price = gesPrice;
                        // ID 0 marks a record not yet in the database.
                        if (eingangsRechnung.ID == 0)
                            eingangsRechnung.PayedAmount = gesPayd;

                        if (eingangsRechnung.ID == 0)
                        {
                            // The value returned by SqlExecuteNonQuery is stored as the invoice's
                            // ID.
                            eingangsRechnung.ID = SqlExecuteNonQuery(eingangsRechnung.ToInsertBuilder());
                        }
                        else
                        {
                            eingangsRechnung.GeaendertAm = DateTime.Now;
                            eingangsRechnung.GeaendertVonMitarbeiter = ImportUser.ID;
                            SqlExecuteNonQuery(eingangsRechnung.ToUpdateBuilder());
                        }
                    }
                });
            }

            // Runs only after every invoice group has been written; the null argument is passed
            // through unchanged.
            geaendertePositionen.UpdateInDB(null);
        }
        

        /// <summary>
        /// Imports FIRM rows with a non-blank NAME. Six known columns fill FirmenInfo, and every
        /// other non-blank column becomes a FirmenInfoFeld named after that column.
        /// </summary>
        private static void ImportFirmen(OdbcConnection odbcConnection)
        {
            Console.WriteLine("FIRM -> FirmenInfo...");
            List<Tuple<FirmenInfo, List<FirmenInfoFeld>>> toImport = new List<Tuple<FirmenInfo, List<FirmenInfoFeld>>>();
            long count = 0;
            using (OdbcCommand cmdCount = new OdbcCommand("SELECT COUNT(*) FROM FIRM", odbcConnection))
            {
                count = cmdCount.ExecuteScalar().ChangeType<long>();
            }

            Console.WriteLine("Reading");
            int percent = 0;
            using (OdbcCommand cmd = new OdbcCommand("SELECT * FROM FIRM", odbcConnection))
            using (var reader = cmd.ExecuteReader())
            {
                string[] names = { "NAME", "FIRM", "FIRMBEZ", "STRASSE", "POLZ", "STADT" };
                while (reader.Read())
                {
                    percent++;
                    Console.CursorLeft = 0;
                    // Integer percentage of rows read, e.g. row 50 of 200 prints 025 %.
                    Console.Write((((percent * 100) / count)).ToString("000") + " %");
                    string name = reader["NAME"]?.ToString();
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        var newFirmenInfo = new FirmenInfo()
                        {
                            ID = reader["FIRM"].ChangeType<long>(),
                            Name = name,
                            Besitzer = reader["FIRMBEZ"]?.ToString(),
                            Strasse = reader["STRASSE"]?.ToString(),
                            PLZ = reader["POLZ"]?.ToString(),
                            Ort= reader["STADT"]?.ToString(),
                        };
                        var newFields = new List<FirmenInfoFeld>();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            var fieldName = reader.GetName(i);
                            // Skips the columns already mapped onto FirmenInfo, including the FIRM
                            // key.
                            if (names.Contains(fieldName)) continue;
                            var value = reader[fieldName]?.ToString();
                            if (!string.IsNullOrWhiteSpace(value))
                                newFields.Add(new FirmenInfoFeld()
                                {
                                    VarName = fieldName,
                                    Bezeichnung = fieldName,
                                    Wert = value
                                });
                        }
                        toImport.Add(new Tuple<FirmenInfo, List<FirmenInfoFeld>>(newFirmenInfo, newFields));
                    }
                }
                Console.CursorLeft = 0;
                Console.WriteLine("100 %");
            }

            percent = 0;
            Console.WriteLine("Inserting");
            foreach (var item in toImport)
            {
                Console.CursorLeft = 0;
                Console.Write((((percent * 100) / toImport.Count)).ToString("000") + " %");
                var firmenInfo = item.Item1;
                // The company is saved before its fields, so firmenInfo.ID is set when the field
                // tasks read it.
                firmenInfo.InsertOrUpdate();

                List<Task> tasks = new List<Task>();
                foreach (var feld in item.Item2)
                {
                    tasks.Add(Task.Run(() =>
                    {
                        feld.FirmaInfoID = firmenInfo.ID;
                        // An existing field with the same company and Bezeichnung supplies its ID;
                        // otherwise the null result becomes 0. Re-running the import therefore
                        // targets the same field rows.
                        feld.ID = SqlExecuteScalar<long?>($"SELECT idFirmenInfoFeld FROM FirmenInfoFeld WHERE FirmenInfo = {firmenInfo.ID} AND Bezeichnung = {feld.Bezeichnung.ToSQLValueString()}").GetValueOrDefault();
                        feld.InsertOrUpdate();
                    }));
                }
                // All fields of one company finish before the next company starts; companies
                // themselves are written one after another.
                Task.WaitAll(tasks.ToArray());

                percent++;
            }
            Console.CursorLeft = 0;
            Console.WriteLine("100 %");
            Console.WriteLine(toImport.Count + " importiert");
        }

        /// <summary>
        /// Imports KUND rows into Kunde, then their contacts and addresses.
        /// </summary>
        private static void ImportKunden(OdbcConnection odbcConnection)
        {
            Import(odbcConnection, "KUND", reader =>
                {
                    // Returning null signals that a row without a customer number produces no
                    // values.
                    if(reader["KUNDNUM"] is DBNull)
                        return null;
                    // The payment-term code is already an SQL literal here; if no
                    // zahlungsbedingungen row has that Kuerzel, the literal NULL is used instead.
                    string zb = reader["ZB"].ChangeTypeToSqlString<string>();
                    if (SqlExecuteScalar<int>("SELECT COUNT(*) FROM zahlungsbedingungen WHERE Kuerzel=" + zb) == 0)
                    {
                        zb = "NULL";
                    }
                    // Values are SQL literals in the same order as the column list. The name is
                    // NAME2 followed directly by NAME3, cut to 45 characters before quoting.
                    return new List<string>() { reader["KUNDNUM"].ChangeTypeToSqlString<string>(), (reader["NAME2"].ChangeType<string>() + reader["NAME3"].ChangeType<string>()).ClampStringLength(45).ToSQLValueString(), zb };
                }, nameof(Kunde), new[] {"idKunde", nameof(Kunde.Name), "ZahlungsBedingung"}, true);
            // Runs after the customer rows are imported, with KUNDNUM as the linking column.
            ImportAnsprechpartnerUndAdresse<Kunde>(odbcConnection, "KUND", "KUNDNUM");
        }
        /// <summary>
        /// Same mapping as ImportKunden, applied to LIEF rows and the Lieferant table.
        /// </summary>
        private static void ImportLieferanten(OdbcConnection odbcConnection)
        {
            Import(odbcConnection, "LIEF", reader =>
            {
                if(reader["LIEFNUM"] is DBNull)
                    return null;
                string zb = reader["ZB"].ChangeTypeToSqlString<string>();
                if (SqlExecuteScalar<int>("SELECT COUNT(*) FROM zahlungsbedingungen WHERE Kuerzel=" + zb) == 0)
                {
                    zb = "NULL";
                }
                return new List<string>() { reader["LIEFNUM"].ChangeTypeToSqlString<string>(), (reader["NAME2"].ChangeType<string>() + reader["NAME3"].ChangeType<string>()).ClampStringLength(45).ToSQLValueString(), zb };
            }, nameof(Lieferant), new[] { "idLieferant", nameof(Lieferant.Name), "ZahlungsBedingung" }, true);
            // Runs after the supplier rows are imported, with LIEFNUM as the linking column.
            ImportAnsprechpartnerUndAdresse<Lieferant>(odbcConnection, "LIEF", "LIEFNUM");
        }
    }
}
