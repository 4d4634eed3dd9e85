/*
 * Copies tables from an ODBC source into a MySQL database through ConnectionHandler, or dumps
 * every ODBC table to CSV files. DoImport runs the table imports in a fixed order. Most of them go
 * through Import, which reads a whole source table into memory as name/value dictionaries, has a
 * callback turn each row into SQL literals, and writes the rows in parallel as INSERT … ON
 * DUPLICATE KEY UPDATE. KeepExistingRows can hook every MySQL command so that upserts become
 * INSERT IGNORE and UPDATEs reach only rows above the keys that existed before the import. The
 * helpers cache or create lookup rows (Guetepruefung, Land) and prompt on the console.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.IO;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL;
using de.BrileTia.WELDELIO.WWS.Objects;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ODBCImporter
{
	partial class Program
	{
		/// <summary>
		/// Only DoImport assigns this, so it stays null until the first assignment there; the
		/// import steps before that point must not read it.
		/// </summary>
		public static Lookups Lookups { get; private set; }
		private static ParallelOptions Paralleloptions
		{
			get
			{
				// A new object is built on every read, so the cap always equals the connection
				// count at the moment an Import starts its parallel writes.
				return new ParallelOptions() { MaxDegreeOfParallelism = ConnectionHandler.Current.ConnectionCount };
			}
		}

		private static void DoImport(OdbcConnection connection, string dbDirectory)
		{
			// The order below matters: units, users, companies, payment terms and partners come
			// before the articles and documents that refer to them. Lookups is loaded once those
			// are written, and again before the incoming invoices, which look up the orders.
			ImportMengeneinheiten(connection);
			ImportUsers(connection);
			ImportFirmen(connection);
			ImportZahlungsBedingungen(connection);
			ImportKunden(connection);
			ImportLieferanten(connection);
			ImportLieferantenFachgebiete(connection);
			ImportArtikel(connection);
			ImportUnterartikel(connection);
			ImportWerkzeug(connection);
			Lookups = new Lookups();
			ImportAngebotAuftrag(connection);
			ImportLieferantenAnfragen(connection);
			ImportBestellungen(connection);
			ImportMaterialbeistellung(connection);
			// Works on the LFS.DBF file inside dbDirectory directly, not through the ODBC
			// connection.
			RemoveInvalidEndOfTableBytes(Path.Combine(dbDirectory, "LFS.DBF"));
			ImportLieferschein(connection);
			ImportRechnungen(connection);
			Lookups = new Lookups();
			ImportEingangsrechnungen(connection);
		}
		/// <summary>
		///  Da es hier zu Konflikten mit dem Client kommen kann, müssen diese Datensätze vorher ausgesondert werden
		/// </summary>
		/// <param name="odbcConnection">OdbcConnection</param>
		public static void ImportZahlungsBedingungen(OdbcConnection odbcConnection)
		{
			// Rows without ZB or ZTXT are skipped: returning null tells Import to write nothing.
			// The three values must keep the order of the field names below (ZB→Kuerzel,
			// ZTXT→Bezeichnung, ZTAG→Tage), and ZTAG may be a SQL null.
			Import(odbcConnection, "ZBG", reader =>
			{
				if (reader["ZB"] is System.DBNull || reader["ZTXT"] is System.DBNull)
				{
					return null;
				}

				return new List<string>()
				{
					reader["ZB"].ChangeTypeToSqlString<string>(),
					reader["ZTXT"].ChangeTypeToSqlString<string>(),
					reader["ZTAG"].ChangeTypeToSqlString<int?>(),
				};
			},
			"ZahlungsBedingungen",
			new []
			{
				"Kuerzel",
				"Bezeichnung",
				"Tage",
			});
		}
		/// <summary>
		/// Adds all of perms to target only when column col converts to true. Perms already present
		/// leave the set unchanged, so col true, perms {1,2} and target {2} give {1,2}.
		/// </summary>
		private static void AddPermsIfSet(IDataRecord record, HashSet<ulong> target, string col, params ulong[] perms)
		{
			if (record[col].ChangeType<bool>())
			{
				for (int i = 0; i < perms.Length; i++)
				{
					if (!target.Contains(perms[i]))
					{
						target.Add(perms[i]);
					}
				}
			}
		}
		private static Ansprechpartner CreateTelefonnummer(System.Data.Odbc.OdbcDataReader reader, string fieldName, bool isfax)
		{
			// The column name serves as both label and name. The value goes to Fax when isfax is
			// set, otherwise to Telefon, and the other field gets an empty string.
			Ansprechpartner result = new Ansprechpartner()
			{
				Bezeichnung = fieldName,
				Name = fieldName,
				Telefon = isfax ? "" : reader[fieldName]?.ToString(),
				Fax = isfax ? reader[fieldName]?.ToString() : ""
			};

			return result;
		}
		/// <summary>
		/// Without upd: per table its auto-increment key and the highest key before the import.
		/// Rows above it are the import's own.
		/// </summary>
		private static readonly Dictionary<string, (string Key, long Max)> keysBeforeImport = new Dictionary<string, (string Key, long Max)>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Without upd: notes the keys of the rows already in the database, then hooks
		/// <see cref="Current_CommandCreation"/> into every command.
		/// </summary>
		private static void KeepExistingRows()
		{
			// MySQL allows one auto-increment column per table, so this yields one entry per
			// table, with Max set to 0 for now.
			ConnectionHandler.SqlExecuteReader("SELECT TABLE_NAME, COLUMN_NAME FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND EXTRA LIKE '%auto_increment%'", reader =>
			{
				while (reader.Read())
					keysBeforeImport[reader.GetString(0)] = (reader.GetString(1), 0);
			});
			// Iterates over a copy of the keys because the loop writes back into the dictionary.
			// MAX on an empty table is NULL and becomes 0, so every later row there counts as the
			// import's own.
			foreach (var table in keysBeforeImport.Keys.ToList())
				keysBeforeImport[table] = (keysBeforeImport[table].Key, ConnectionHandler.SqlExecuteScalar<long?>($"SELECT MAX(`{keysBeforeImport[table].Key}`) FROM `{table}`") ?? 0);
			// Only commands created after this subscription are rewritten, so this must run before
			// the imports.
			ConnectionHandler.Current.CommandCreation += Current_CommandCreation;
		}
		/// <summary>
		/// Leaves the rows that were there before the import as they are: an upsert or REPLACE
		/// only inserts new keys (INSERT IGNORE), an UPDATE reaches only the import's own rows, and
		/// on a table without auto-increment key it does nothing.
		/// </summary>
		private static void Current_CommandCreation(object sender, ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.CommandCreationEventArgs e)
		{
			const System.Text.RegularExpressions.RegexOptions options = System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase;
			// Only one of the two groups takes part in a match, and the other one substitutes as
			// empty. "INSERT INTO t (a) VALUES (1) ON DUPLICATE KEY UPDATE a=1" becomes "INSERT
			// IGNORE INTO t (a) VALUES (1)", because the lazy group stops at the first ON
			// DUPLICATE KEY UPDATE and the rest is dropped.
			var sql = System.Text.RegularExpressions.Regex.Replace(e.DbCommand.CommandText, @"^\s*(?:REPLACE\s+INTO\b(.*)|INSERT\s+INTO\b(.*?)\s+ON\s+DUPLICATE\s+KEY\s+UPDATE\b.*)$", "INSERT IGNORE INTO$1$2", options);
			// Group 1 is the statement up to the first " WHERE ", group 2 is the table name, and
			// group 3 is the old condition. With key idArtikel and Max 100, "UPDATE `Artikel` SET
			// x=1 WHERE id=5" becomes "UPDATE `Artikel` SET x=1 WHERE `idArtikel` >
			// @keyBeforeImport AND (id=5)", with the parameter set to 100.
			e.DbCommand.CommandText = System.Text.RegularExpressions.Regex.Replace(sql, @"^(\s*UPDATE\s+`?(\w+)`?\s.*?)(?:\sWHERE\s(.*))?$", m =>
			{
				if (!keysBeforeImport.TryGetValue(m.Groups[2].Value, out var key))
					return "DO 0";
				e.DbCommand.Parameters.Add(new MySqlParameter("@keyBeforeImport", key.Max));
				return $"{m.Groups[1].Value} WHERE `{key.Key}` > @keyBeforeImport" + (m.Groups[3].Success ? $" AND ({m.Groups[3].Value})" : "");
			}, options);
		}
		/// <summary>
		///  Export als CSV
		/// </summary>
		/// <param name="connection">OdbcConnection</param>
		private static void DoCSVExport(OdbcConnection connection, string dbDirectory)
		{
			// Created under the working directory; CreateDirectory does nothing if the folder
			// already exists.
			string outputDirectory = Path.Combine(Directory.GetCurrentDirectory(), "ODBCDate");

			Directory.CreateDirectory(outputDirectory);

			foreach (var table in GetAllTableNames(connection))
			{
				string filename = Path.Combine(outputDirectory, $"{table}.csv");

				Console.WriteLine($"{table} => {filename}");

				// FileMode.Create overwrites an earlier export, and UTF8Encoding(true) writes a
				// byte order mark.
				using (StreamWriter streamWriter = new StreamWriter(new FileStream(filename, FileMode.Create), new UTF8Encoding(true)))
				{
					using (OdbcCommand cmd = new OdbcCommand("SELECT *  FROM " + table, connection))
					{
						using (OdbcDataReader reader = cmd.ExecuteReader())
						{
							// The header is written only once the first row has been read, so an
							// empty table gives an empty file.
							bool headerWritten = false;
							while (reader.Read())
							{
								List<string> csvVals = new List<string>(reader.FieldCount);

								if (!headerWritten)
								{
									for (int j = 0; j < reader.FieldCount; j++)
									{
										string fieldname = reader.GetName(j);
										csvVals.Add(fieldname);
									}

									CSVUtility.WriteCSVLine(streamWriter, csvVals, ';');

									// A fresh list keeps the header names out of the first data
									// row.
									csvVals = new List<string>(reader.FieldCount);

									headerWritten = true;
								}

								for (int j = 0; j < reader.FieldCount; j++)
								{
									string val;

									try
									{
										val = reader.GetValue(j).ChangeType<string>();
									}
									catch (Exception)
									{
										// A value that cannot be converted to a string is written
										// as an empty CSV field rather than stopping the export.
										val = null;
									}

									csvVals.Add(val);
								}

								CSVUtility.WriteCSVLine(streamWriter, csvVals, ';');
							}
						}
					}
				}
			}
		}
		/// <summary>
		///  Legt die Zielordner fest
		/// </summary>
		/// <returns>Pfad zu den Exportdaten</returns>
		private static string EnterDirectory()
		{
			// The "dir" argument is used only if that directory exists. Otherwise the user is
			// prompted, with C:\WWS_EUR as the default.
			if (CommandLineArgument.TryGetValue<string>("dir", out var directory) && Directory.Exists(directory))
			{
				return directory;
			}
			return EnterValue("ODBS Ordner", @"C:\WWS_EUR", s => Directory.Exists(s));
		}

		/// <summary>
		///  Abfrage einer Eingabe
		/// </summary>
		/// <param name="bescheibung">Beschreibungstext</param>
		/// <param name="standart">[optional] Standardvorschalgswert</param>
		/// <param name="isValid">Test ob gültig</param>
		/// <returns>Eingabe</returns>
		private static string EnterValue(string bescheibung, string standart, Func<string, bool> isValid)
		{
			while (true)
			{
				Console.Write(bescheibung);

				if (standart != null)
				{
					Console.Write(" [{0}]", standart);
				}

				Console.Write(": ");

				string userInput = Console.ReadLine();

				// An empty line takes the default when one is given; any other input has to pass
				// isValid, or the prompt repeats.
				if (userInput == string.Empty && standart != null)
				{
					return standart;
				}

				if (isValid(userInput))
				{
					return userInput;
				}

				Console.WriteLine("Ungültiger Wert!");
			}
		}
		private static List<string> GetAllTableNames(OdbcConnection connection)
		{
			// Reads one name per row of the ODBC "Tables" schema collection.
			using (var tableNames = connection.GetSchema("Tables"))
			{
				List<string> result = new List<string>();

				foreach (var row in tableNames.Rows)
				{
					var tableName = ((DataRow)row)["TABLE_NAME"].ChangeType<string>();

					result.Add(tableName);
				}

				return result;
			}
		}
		private static long? GetGuetePruefungID(string gpcode)
		{
			// Blank codes give null without any database access.
			if (string.IsNullOrWhiteSpace(gpcode))
				return null;

			gpcode = gpcode.ToUpper();

			// Codes are cached in upper case under a lock, so parallel import workers query or
			// insert each code at most once per run.
			lock (guetePruefungenLock)
			{
				if (guetePruefungen.ContainsKey(gpcode))
					return guetePruefungen[gpcode];
				else
				{
					long? id = ConnectionHandler.Current.ExecuteScalar<long?>($"SELECT idGuetepruefung FROM Guetepruefung WHERE Bezeichnung={gpcode.ToSQLValueString()}");
					if(id == null)
						id = ConnectionHandler.Current.ExecuteNonQuery($"INSERT INTO Guetepruefung (Bezeichnung, Text) VALUES ({gpcode.ToSQLValueString()}, 'Autoimport')");
					guetePruefungen.Add(gpcode, id.Value);
					return id;
				}
			}
		}
		private static string GetLandKey(string sourceName)
		{
			if (string.IsNullOrWhiteSpace(sourceName))
				return null;
			// Example: "Deutschland" becomes "DEUTSCHLAND" and is cut to "DEUT", and "d-e" gives
			// "DE". A name made only of special characters ends up empty and returns null.
			var key = sourceName.ToUpper();

			//Entferne alle sonderzeichen
			key = System.Text.RegularExpressions.Regex.Replace(key, "[^A-Z0-9]", "");
			//Reduziere auf maximal 4 stellen
			key = key.ClampStringLength(4);

			if (string.IsNullOrWhiteSpace(key))
				return null;

			// Upserts so that the stored Name follows the source spelling; with KeepExistingRows
			// hooked in, this becomes INSERT IGNORE and an existing Land row keeps its name.
			ConnectionHandler.Current.ExecuteNonQuery($"INSERT INTO Land (Kuerzel, Name) VALUES ({key.ToSQLValueString()}, {sourceName.ToSQLValueString()}) ON DUPLICATE KEY UPDATE Name={sourceName.ToSQLValueString()}");
			return key;
		}
		/// <summary>
		/// Steuert den generischen Import von der ODBC-Datenbasis in die lokale Datenbank.
		/// </summary>
		private static void Import(OdbcConnection odbcConnection, string odbcTable, Func<Dictionary<string, object>, List<string>> toSqlValueGroup, string insertTable, string[] insertfields, bool includeUpdateIfKeyExists = true)
		{
			Console.WriteLine("{0} -> {1}...", odbcTable, insertTable);
			long rowCount = 0;
			// The count sizes the row list and is the base for the reading percentage.
			using (OdbcCommand cmd = new OdbcCommand($"SELECT COUNT(*) FROM " + odbcTable, odbcConnection))
			{
				rowCount = cmd.ExecuteScalar().ChangeType<long>();
			}

			List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>((int)rowCount + 100);

			Console.WriteLine("Reading");
			int pos = 0;
			using (OdbcCommand cmd = new OdbcCommand("SELECT * FROM " + odbcTable, odbcConnection))
			{
				using (OdbcDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						Console.CursorLeft = 0;
						Console.Write((pos * 100 / rowCount).ToString("000") + " %");

						Dictionary<string, object> values = new Dictionary<string, object>();
						for (int i = 0; i < reader.FieldCount; i++)
						{
							object val = null;

							// A value that fails to read becomes the default of its field type (0
							// for numbers) or null for reference types, so one bad field does not
							// drop the row.
							try
							{
								val = reader.GetValue(i);
							}
							catch (Exception)
							{
								var tp = reader.GetFieldType(i);
								if (tp.IsValueType)
								{
									val = Activator.CreateInstance(tp);
								}
								else
								{
									val = null;
								}
							}

							values.Add(reader.GetName(i), val);
						}
						rows.Add(values);
						pos++;
					}
					Console.CursorLeft = 0;
					Console.WriteLine("100 %");
				}
			}

			int importCount = 0;
			var consoleWriteLock = new object();
			if (rows.Count > 0)
			{
				Console.WriteLine("Inserting");
				pos = 0;
				// The rows are written concurrently, so their order in the target table is not
				// kept.
				Parallel.ForEach(rows, Paralleloptions,
								 row =>
								 {

									 // The lock keeps the shared progress counter and the cursor
									 // output consistent across workers.
									 lock (consoleWriteLock)
									 {
										 Console.CursorLeft = 0;
										 Console.Write(((++pos) * 100 / rows.Count).ToString("000") + " %");
									 }

									 var values = toSqlValueGroup(row);
									 if (values == null)
										 return;

									 var insertUpdateStatement = new List<string>();

									 // Each field name is paired with the literal at the same
									 // index, so the callback must return exactly as many values
									 // as there are insertfields.
									 for (int col = 0; col < insertfields.Length; col++)
									 {
										 insertUpdateStatement.Add(insertfields[col] + "=" + values[col]);
									 }

									 // For three fields and values v1, v2, v3 this gives "INSERT
									 // INTO T (a, b, c) VALUES (v1, v2, v3)", plus " ON DUPLICATE
									 // KEY UPDATE a=v1, b=v2, c=v3" when the update flag is set.
									 string SQL = $"INSERT INTO {insertTable} ({string.Join(", ", insertfields)}) VALUES ({ string.Join(", ", values)})";

									 if (includeUpdateIfKeyExists)
										 SQL += " ON DUPLICATE KEY UPDATE " + string.Join(", ", insertUpdateStatement);

									 // Only statements with a non-zero result are counted;
									 // Interlocked keeps the shared count correct across workers.
									 if (ConnectionHandler.Current.ExecuteNonQuery(SQL) != 0)
										 Interlocked.Increment(ref importCount);
								 });

				Console.CursorLeft = 0;
				Console.WriteLine("100 %");
			}
			Console.WriteLine(importCount + " importiert");
		}

		private static void ImportAngebotAuftrag(OdbcConnection odbcConnection)
		{
			Console.WriteLine("ANG -> Angebot/Auftrag...");

			Dictionary<long, Tuple<AngebotBase, AuftragBase, List<AngebotAuftragPositionBase>>> result = null;

			// The read step fills the dictionary through ref, keyed by a number, with the offer,
			// the order and the positions for each entry. The write step returns the count that is
			// printed.
			ImportAngebotAuftragRead(odbcConnection, ref result);

			Console.WriteLine(ImportAngebotAuftragWrite(result) + " importiert");
		}
	}
}
