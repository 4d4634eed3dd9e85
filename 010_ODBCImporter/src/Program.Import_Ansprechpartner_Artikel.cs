/*
 * Imports contact people and main addresses for a person type, and articles, from ODBC source
 * tables into the MySQL target. The generic contact importer works in two phases. First it reads
 * every source row into memory, building up to six contact entries and one "Hauptadresse" address
 * per parseable ID. Then it writes them in parallel: each object is first looked up, then updated
 * if found or inserted if not. The article importer passes a per-row callback to the shared Import
 * routine; the callback returns null to skip a row, or SQL value strings in the order of the
 * target column list.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS;
using de.BrileTia.WELDELIO.WWS.Objects;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.SqlTypes;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ODBCImporter
{
    partial class Program
    {

        /// <summary>
        /// T is the person type that the contacts and address belong to; its primary-key field name
        /// is used as the foreign key on both. idFieldName is the source column holding that
        /// person's numeric ID.
        /// </summary>
        private static void ImportAnsprechpartnerUndAdresse<T>(OdbcConnection odbcConnection, string sourceTableName, string idFieldName) where T : Person
        {
            Console.WriteLine(sourceTableName + " -> Telefonnummern/Adressen...");
            // Each entry holds the source person ID, the contacts that survived filtering and the
            // address, so the insert phase can run per person without reading the source again.
            List<Tuple<long, List<Ansprechpartner>, PersonenAdresse>> data = new List<Tuple<long, List<Ansprechpartner>, PersonenAdresse>>();

            long overallrecords = 0;
            using (OdbcCommand odbcCommand = new OdbcCommand("SELECT COUNT(*) FROM " + sourceTableName, odbcConnection))
            {
                // The total row count is only used for the reading progress display.
                overallrecords = odbcCommand.ExecuteScalar().ChangeType<long>();
            }

            Console.WriteLine("Reading");
            int pos = 0;
            using (OdbcCommand odbcCommand = new OdbcCommand("SELECT * FROM " + sourceTableName, odbcConnection))
            using (OdbcDataReader reader = odbcCommand.ExecuteReader())
            {
                string fkPropertyname = MappableWWSObject.GetPrimaryKeyFieldName<T>();
                while (reader.Read())
                {
                    Console.CursorLeft = 0;
                    // pos is incremented before the division, so the last row shows 100. Example:
                    // row 37 of 200 gives 37*100/200 = 18, printed as "018 %". Skipped rows still
                    // advance the counter.
                    Console.Write((++pos * 100 / overallrecords).ToString("000") + " %");

                    // Rows whose ID column is null or not a valid long are skipped entirely; no
                    // contacts or address are built for them.
                    if (long.TryParse(reader[idFieldName]?.ToString(), out long id))
                    {
                        List<string> telNrs = new List<string>();
                        List<string> emails = new List<string>();
                        List<string> others = new List<string>();
                        // Every non-null value in these twelve phone, fax and name columns is
                        // sorted into one bucket: a value containing '@' goes to emails, a value
                        // matching isPhoneNumerRegex to telNrs, and anything else to others.
                        foreach (var fieldname in new[] { "TELNR", "TEL2", "TEL3", "ANTEL1", "ANTEL2", "ANTEL3",
                                                          "TELEFAX", "FAX2", "FAX3", "ANFAX1", "ANFAX2", "ANFAX3" })
                        {
                            var value = reader[fieldname].ChangeType<string>();
                            if (value != null)
                            {
                                if (value.Contains('@'))
                                {
                                    emails.Add(value);
                                }
                                else if (isPhoneNumerRegex.IsMatch(value))
                                {
                                    telNrs.Add(value);
                                }
                                else
                                {
                                    others.Add(value);
                                }
                            }
                        }


                        // Each contact pairs a name column with its number column: ANTEL1..3 with
                        // TELNR, TEL2 and TEL3, and ANFAX1..3 with TELEFAX, FAX2 and FAX3.
                        // Bezeichnung holds the source column name, and the insert phase uses it,
                        // together with Name, to find an existing row.
                        List<Ansprechpartner> ansprechpartners = new List<Ansprechpartner>()
                        {
                            new Ansprechpartner() {
                                Bezeichnung = "ANTEL1",
                                Name =reader["ANTEL1"].ChangeType<string>(),
                                Telefon = reader["TELNR"].ChangeType<string>(),
                                EMail = reader["TELEX"].ChangeType<string>()
                            },
                            new Ansprechpartner() {
                                Bezeichnung = "ANTEL2",
                                Name =reader["ANTEL2"].ChangeType<string>(),
                                Telefon = reader["TEL2"].ChangeType<string>(),
                            },
                            new Ansprechpartner() {
                                Bezeichnung = "ANTEL3",
                                Name =reader["ANTEL3"].ChangeType<string>(),
                                Telefon = reader["TEL3"].ChangeType<string>(),
                            },
                            new Ansprechpartner()
                            {
                                Bezeichnung = "ANFAX1",
                                Name =reader["ANFAX1"].ChangeType<string>(),
                                Fax = reader["TELEFAX"].ChangeType<string>()
                            },
                            new Ansprechpartner()
                            {
                                Bezeichnung = "ANFAX2",
                                Name =reader["ANFAX2"].ChangeType<string>(),
                                Fax = reader["FAX2"].ChangeType<string>()
                            },
                            new Ansprechpartner()
                            {
                                Bezeichnung = "ANFAX3",
                                Name =reader["ANFAX3"].ChangeType<string>(),
                                Fax = reader["FAX3"].ChangeType<string>()
                            }
                        };

                        // The loop runs backwards so that RemoveAt does not shift the entries
                        // still to be visited. Example: if entries 5 and 4 are both empty,
                        // removing 5 and then 4 leaves indices 0–3 unchanged.
                        for (int i = ansprechpartners.Count - 1; i >= 0; i--)
                        {
                            // A contact is kept only if it has a phone or a fax number; a name
                            // alone is not enough.
                            if (string.IsNullOrWhiteSpace(ansprechpartners[i].Fax) && string.IsNullOrWhiteSpace(ansprechpartners[i].Telefon))
                            {
                                ansprechpartners.RemoveAt(i);
                            }
                            else
                            {
                                // The person ID is mapped onto the kept contact under T's
                                // primary-key field name. The insert phase then reads it back
                                // through KundenID or LieferantenID.
                                ansprechpartners[i].Map(new Dictionary<string, object>() { { fkPropertyname, id } });
                            }
                        }

                        var personenadresse = new PersonenAdresse()
                        {
                            Bezeichnung = "Hauptadresse",
                            Name1 = reader["NAME1"].ChangeType<string>(),
                            Name2 = reader["NAME2"].ChangeType<string>(),
                            Name3 = reader["NAME3"].ChangeType<string>(),
                            Strasse = reader["STRASSE"].ChangeType<string>(),
                            PLZ = reader["PLZ"].ChangeType<string>(),
                            Ort = reader["ORT"].ChangeType<string>(),
                            Land = GetLandKey(reader["LAND"]?.ToString())
                        };
                        // Links the address to the person through the same primary-key field name
                        // used for the contacts.
                        personenadresse.Map(new Dictionary<string, object>() { { fkPropertyname, id } });

                        data.Add(new Tuple<long, List<Ansprechpartner>, PersonenAdresse>(id, ansprechpartners, personenadresse));
                    }
                }
                Console.CursorLeft = 0;
                Console.WriteLine("100 %");
            }

            pos = 0;
            Console.WriteLine("Inserting");
            object consoleWriteLock = new object();
            // Each person's contacts and address are written on a worker thread. The lookups match
            // on the person and Bezeichnung, and for contacts also on Name, so running the import
            // again updates existing rows instead of adding duplicates.
            Parallel.ForEach(data, Paralleloptions, dataentry =>
             {
                 //Ansprechpartner
                 foreach (var ansprechpartner in dataentry.Item2)
                 {
                     // The lookup requires an exact match on KundenID and LieferantenID: if one is
                     // unset, the column must be NULL. So a customer contact never matches a
                     // supplier contact that has the same Bezeichnung and Name.
                     var selectBuilder = new SelectBuilder()
                     {
                         Fields = Field.FromMappableObject<Ansprechpartner>(nameof(Ansprechpartner.ID), true),
                         From = TableName.FromMappableObject<Ansprechpartner>(),
                         Where = new AndWhere()
                         {
                             //Kunde
                             (ansprechpartner.KundenID.HasValue ? FieldValueComparer.FromMappableObject<Ansprechpartner>(nameof(Ansprechpartner.KundenID), Operator.Equal, ansprechpartner.KundenID, true) : IsNull.FromMappableObject<Ansprechpartner>(nameof(Ansprechpartner.KundenID), false, true)),
                             //Lieferant
                             (ansprechpartner.LieferantenID.HasValue ? FieldValueComparer.FromMappableObject<Ansprechpartner>(nameof(Ansprechpartner.LieferantenID), Operator.Equal, ansprechpartner.LieferantenID, true) : IsNull.FromMappableObject<Ansprechpartner>(nameof(Ansprechpartner.LieferantenID), false, true)),
                             FieldValueComparer.FromMappableObject<Ansprechpartner>(nameof(Ansprechpartner.Bezeichnung), Operator.Equal, ansprechpartner.Bezeichnung, true),
                             FieldValueComparer.FromMappableObject<Ansprechpartner>(nameof(Ansprechpartner.Name), Operator.Equal, ansprechpartner.Name, true)
                         }
                     };
                     // No matching row yields null, which becomes 0. The ID == 0 test below relies
                     // on this.
                     ansprechpartner.ID = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<long?>(selectBuilder) ?? 0;

                     // ID 0 means no existing row, so the contact is inserted; otherwise the ID
                     // found above is used to update that row.
                     if (ansprechpartner.ID == 0)
                     {
                         ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(ansprechpartner.ToInsertBuilder(false));
                     }
                     else
                     {
                         ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(ansprechpartner.ToUpdateBuilder(false));
                     }
                 }

                 //PersonenAdresse
                 {
                     // The address is found by joining it to T and matching T's ID with the
                     // address Bezeichnung, which is always "Hauptadresse" here.
                     var selectBuilder = new SelectBuilder()
                     {
                         Fields = Field.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.ID), true),
                         From = JoinBuilder.FromMappableRelation<PersonenAdresse, T>(Join.Inner),
                         Where = new AndWhere()
                         {
                             FieldValueComparer.FromMappableObject<T>("ID", Operator.Equal, dataentry.Item1, true),
                             FieldValueComparer.FromMappableObject<PersonenAdresse>(nameof(PersonenAdresse.Bezeichnung), Operator.Equal, dataentry.Item3.Bezeichnung, true)
                         }
                     };
                     dataentry.Item3.ID = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<long?>(selectBuilder) ?? 0;

                     if (dataentry.Item3.ID == 0)
                     {
                         // When a new address is inserted, the value returned by the insert
                         // becomes the address ID. That ID is then written into T's
                         // "Standartadresse" column for this person.
                         dataentry.Item3.ID = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(dataentry.Item3.ToInsertBuilder(false));
                         ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(new UpdateBuilder()
                         {
                             SetList = KeyValuePair.FromMappableObject<T>("Standartadresse", dataentry.Item3.ID, true),
                             TableName = TableName.FromMappableObject<T>(),
                             Where = FieldValueComparer.FromMappableObject<T>("ID", Operator.Equal, dataentry.Item1, true)
                         });
                     }
                     else
                     {
                         ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(dataentry.Item3.ToUpdateBuilder(false));
                     }
                 }


                 //Fortschritt
                 if (pos % 100 == 0)
                 {
                     lock (consoleWriteLock)
                     {
                         Console.CursorLeft = 0;
                         // Example: pos 300 with 1,200 entries gives 300*100/1200 = 25, printed as
                         // "025 %".
                         var prozent = pos * 100 / data.Count;
                         Console.Write(prozent.ToString("000") + " %");
                     }
                 }
                 pos++;

             });
            Console.CursorLeft = 0;
            Console.WriteLine("100 %");
            var anzahl = data.Count;
            // The count reported is the number of in-memory entries, meaning source rows with a
            // parseable ID, whether they were inserted or updated.
            Console.WriteLine(anzahl.ToString() + " importiert");
        }


        /// <summary>
        /// Reads the source table "ART" into the "Artikel" table. Rows without a description are
        /// skipped, as are rows matching an existing article on Versorgungsnummer,
        /// TeilKennzeichnung and Bezeichnung.
        /// </summary>
        static void ImportArtikel(OdbcConnection odbcConnection)
        {
            Import(odbcConnection, "ART", data =>
            {
                // A row whose BEZ is a database NULL yields null, so no article is written for it.
                if ((data["BEZ"] is DBNull))
                {
                    return null;
                }

                // The values are escaped with StringEscapeOptions.Force before they are placed
                // into the duplicate-check query.
                var checkartikel = "SELECT COUNT(*) FROM Artikel WHERE Versorgungsnummer=" + data["VERSNUM"]?.ToSQLValueString(StringEscapeOptions.Force) +   //VERSNUM
                                   " AND TeilKennzeichnung=" + data["TKZ"]?.ToSQLValueString(StringEscapeOptions.Force) +                   //TKZ
                                   " AND Bezeichnung=" + data["BEZ"]?.ToSQLValueString(StringEscapeOptions.Force);    //BEZ    
                // A null count compares as false, so only a positive count skips the row.
                if (ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<int?>(checkartikel) > 0)
                {
                    return null;
                }


                long? mengeneinheit=null;
                // The "abc" fallback makes TryParse fail when MENGEIN is null. The unit is also
                // kept only if it is in mengeneinheiten, so unknown or unparseable units are
                // stored as NULL.
                if (long.TryParse(data["MENGEIN"]?.ToString() ?? "abc", out var menge) &&
                    mengeneinheiten.Contains(menge))
                {
                    mengeneinheit = menge;
                }

                // The seven values must stay in the same order as the seven target column names
                // passed below. Example: the fourth value, BEZ, goes into "Bezeichnung".
                return new List<string>()
                {
                    data["LNR"].ChangeTypeToSqlString<string>(),
                    data["VERSNUM"].ChangeTypeToSqlString<string>(),
                    data["TKZ"].ChangeTypeToSqlString<string>(),
                    data["BEZ"].ChangeTypeToSqlString<string>(),
                    GetGuetePruefungID(data["QUALCODE"]?.ToString()).ToSQLValueString(StringEscapeOptions.Force),
                    data["ERGA"].ChangeTypeToSqlString<string>(),
                    mengeneinheit.ToSQLValueString(StringEscapeOptions.Force)
                };
            }, "Artikel", new string[] { "Sachnummer", "Versorgungsnummer", "TeilKennzeichnung", "Bezeichnung", "Guetepruefung", "Freitext", "Mengeneinheit" }, false);
        }
    }
}
