/*
 * Imports two kinds of legacy data over ODBC into MySQL: supply-of-material headers with their
 * positions from table MBS, and units of measure from table MEN. For MBS, rows are counted for the
 * progress display, then read in one pass. The pass groups rows by MBSNUM into a header plus a
 * position list, and background tasks resolve each position's article and order position. After
 * every task has finished, the headers are matched or inserted and their positions inserted or
 * updated in parallel. For MEN, a row mapper is passed to Import, and it collects each unit number
 * in the shared mengeneinheiten collection.
 */
using de.BrileTia.Core;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS;
using de.BrileTia.WELDELIO.WWS.Objects;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Threading.Tasks;
using Data = de.BrileTia.Data;

namespace ODBCImporter
{
	internal partial class Program
	{
		private static void ImportMaterialbeistellung(OdbcConnection odbcConnection)
		{
			Console.WriteLine("MBS -> Materialbeistellung...");
			Dictionary<long, Tuple<MaterialbeistellungBase, List<MaterialbeistellungPositionBase>>> bestellungen = new Dictionary<long, Tuple<MaterialbeistellungBase, List<MaterialbeistellungPositionBase>>>();

			long total = 0;
			using (var cmd = new OdbcCommand("SELECT COUNT(*) FROM MBS", odbcConnection))
			{
				total = cmd.ExecuteScalar().ChangeType<long>();
			}
			Console.WriteLine("Reading");
			int pos = 0;
			List<Task> tasks = null;
			using (var cmd = new OdbcCommand("SELECT * FROM MBS", odbcConnection))
			{
				using (var reader = cmd.ExecuteReader())
				{
					var addLock = new object();
					while (reader.Read())
					{
						pos++;
						Console.CursorLeft = 0;
						// Integer percentage padded to three digits, e.g. pos 37 of total 200
						// gives 3700 / 200 = 18, printed "018 %".
						Console.Write((pos * 100 / total).ToString("000") + " %"); // max 999
						var num = reader["MBSNUM"].ChangeType<long?>();
						if (num != null)
						{
							var anfno = reader["EANFNO"].ChangeType<long?>();
							if (anfno != null)
							{
								var lifno = reader["MBSLIF"].ChangeType<long?>();
								if (lifno != null)
								{
									Tuple<MaterialbeistellungBase, List<MaterialbeistellungPositionBase>> eintrag;
									// The first row of a number builds the header; later rows with
									// the same number only add positions to it.
									if (!bestellungen.ContainsKey(num.Value))
									{
										// Waiting for the previous header's position tasks before
										// starting a new list means only one header's lookups are
										// outstanding at a time.
										if (tasks != null)
										{
											Task.WaitAll(tasks.ToArray());
										}
										tasks = new List<Task>();
										var bestellung = new MaterialbeistellungBase
										{
											Datum = reader["MBSDAT"].ChangeType<DateTime?>() ?? DateTime.MinValue,
										};

										var lieferant = Data.ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteMapSingle<Lieferant>("SELECT * FROM Lieferant WHERE idLieferant =" + lifno);
										if (lieferant != null)
										{
											var adresse = PersonenenAdresseHelper.GetStandartAdresse<Lieferant>(lieferant.ID);
											if (adresse != null)
											{
												adresse.CopyAdresseTo(bestellung);
											}

											bestellung.LieferantID = lifno.Value;
										}

										// A number skipped here is not recorded, so every later
										// row with that number repeats these lookups and is
										// skipped again.
										if (lieferant == null)
										{
											continue;
										}

										if (!Data.ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<bool>("SELECT COUNT(*) > 0 FROM Auftrag WHERE idAuftrag=" + anfno))
										{
											continue;
										}
										bestellung.AuftragID = anfno.Value;
										TrySetICreateInfo(bestellung);
										List<MaterialbeistellungPositionBase> positionen = new List<MaterialbeistellungPositionBase>();
										// Both tuples hold the same header and the same list, so
										// positions added through eintrag appear in the dictionary
										// entry.
										bestellungen.Add(num.Value, new Tuple<MaterialbeistellungBase, List<MaterialbeistellungPositionBase>>(bestellung, positionen));
										eintrag = new Tuple<MaterialbeistellungBase, List<MaterialbeistellungPositionBase>>(bestellung, positionen);
									}
									else
									{
										eintrag = bestellungen[num.Value];
									}
									var tkz = reader["MBSTKZ"].ChangeType<string>();
									if (tkz != null)
									{
										var text = reader["ANFNO"]?.ToString();
										if (text != null)
										{
											// Only text after the first '|' counts as the position
											// number, e.g. "4711|3" gives position 3; text with no
											// '|' or a non-numeric tail adds no position.
											var spliti = text.IndexOf('|');
											if (0 <= spliti)
											{
												var positionText = text.Substring(spliti + 1).Trim();
												if (int.TryParse(positionText, out int position))
												{
													// A null quantity is treated as 1.
													var menge = reader["ANZ_W"].ChangeType<int?>() ?? 1;
													var freitext = reader["MBSTXT"]?.ToString();

													// The locals captured here are declared inside the
													// loop body, so each task sees its own row's values.
													// The task drops the position when either the
													// article or the matching order position is not
													// found.
													tasks.Add(Task.Run(() =>
													{
														var artNum = Data.ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<long?>("SELECT idArtikel FROM Artikel WHERE TeilKennzeichnung=" + tkz.ToSQLValueString());
														if (artNum == null)
															return;
														var neuePosition = new MaterialbeistellungPositionBase
														{
															Menge = menge,
															Position = position,
															Freitext = freitext,
														};

														var angebotAuftragPositionID = Data.ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<long?>("SELECT AngebotAuftragPosition.idAngebotAuftragPosition FROM AngebotAuftragPosition WHERE Artikel=" + artNum.ToSQLValueString() + " AND Auftrag=" + anfno.ToSQLValueString());
														if (angebotAuftragPositionID == null)
															return;
														neuePosition.AngebotAuftragPositionID = angebotAuftragPositionID.Value;
														// Several tasks can append to the same header's
														// list, so additions are serialized.
														lock (addLock)
															eintrag.Item2.Add(neuePosition);
													}));
												}
											}
										}
									}
								}
							}
						}
					}
					// The final wait ensures every position is in its list before the insert phase
					// reads the lists.
					if (tasks != null)
					{
						Task.WaitAll(tasks.ToArray());
					}
					Console.CursorLeft = 0;
					Console.WriteLine("100 %");
				}
			}
			pos = 0;
			Console.WriteLine("Inserting");
			var consoleLock = new object();
			var insertLock = new object();

			Parallel.ForEach(bestellungen.Values, Paralleloptions, (angebotEntry) =>
			{
				// The counter and cursor are shared by all workers, so updating and printing
				// happen together under one lock.
				lock (consoleLock)
				{
					pos++;
					Console.CursorLeft = 0;
					Console.Write((pos * 100 / bestellungen.Count).ToString("000") + " %"); // max 999
				}
				var bestellung = angebotEntry.Item1;
				// An existing row is matched by supplier, date and order; lookup and insert run
				// under one lock so parallel records cannot both insert the same row.
				lock (insertLock)
				{
					// A missing row yields 0, which the next check treats as "not yet stored".
					bestellung.ID = Data.ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<long?>("SELECT idMaterialbeistellung FROM Materialbeistellung WHERE Lieferant = " + bestellung.LieferantID + " AND Datum=" + bestellung.Datum.ToSQLValueString() + " AND Auftrag=" + bestellung.AuftragID) ?? 0;
					if (bestellung.ID == 0)
					{
						// The value returned by the insert call is kept as the header's ID and is
						// then written into each of its positions.
						bestellung.ID = Data.ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(bestellung.ToInsertBuilder());
					}
				}
				// Each header's positions are handled by the one worker that owns that header, so
				// this loop needs no lock.
				foreach (var position in angebotEntry.Item2)
				{
					position.MaterialbeistellungID = bestellung.ID;
					// A position is matched by header and order position. If two positions of one
					// header share an order position, the second finds the row stored for the
					// first and updates it.
					position.ID = Data.ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<long?>("SELECT idMaterialbeistellungPosition FROM MaterialbeistellungPosition WHERE Materialbeistellung=" + bestellung.ID + " AND AngebotAuftragPosition=" + position.AngebotAuftragPositionID) ?? 0;
					if (position.ID == 0)
					{
						position.ID = Data.ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(position.ToInsertBuilder());
					}
					else
					{
						Data.ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery(position.ToUpdateBuilder());
					}
				}
			});
			Console.CursorLeft = 0;
			Console.WriteLine("100 %");
			// The count includes headers whose lists ended up empty.
			Console.WriteLine($"{bestellungen.Count} importiert");
		}

		private static void ImportMengeneinheiten(OdbcConnection odbcConnection)
		{
			var lockob = new object();
			// The mapper returns null for a row that should be skipped, or the column values in
			// the order of the target column list.
			Import(odbcConnection, "MEN", reader =>
			{
				// Rows lacking either the number or the text are skipped, as are numbers that do
				// not parse, such as "abc".
				if (reader["ME"] is DBNull || reader["ME_TXT"] is DBNull)
					return null;
				if (!int.TryParse(reader["ME"].ToString(), out int me))
					return null;
				// The lock guards the shared mengeneinheiten collection in case the mapper is
				// called from several threads.
				lock(lockob)
					mengeneinheiten.Add(me);
				return new List<string>
				{
					Extentions.ChangeTypeToSqlString<int>(me),
					Extentions.ChangeTypeToSqlString<string>(reader["ME_TXT"])
				};
			}, "Mengeneinheit", new
			[] { "idMengeneinheit", "Bezeichnung" },
			true);
		}
	}
}
