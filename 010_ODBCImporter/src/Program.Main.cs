/*
 * Console entry point that migrates data from a folder of dBase tables into MySQL, or exports it
 * to CSV. Main loads settings, opens the MySQL connection pool and optionally starts a monitor
 * window on its own thread. Unless "upd" is given, it keeps existing rows. It then opens an ODBC
 * connection to the chosen folder and makes sure the import user exists. Finally it runs DoImport
 * or DoCSVExport from the command line's type or a key press. The static ImportUser is shared
 * state: its ID is filled by LoadCreateImportUser and stamped onto records by TrySetICreateInfo.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using Microsoft.Win32;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using de.BrileTia.WELDELIO.WWS.GUI.Controls;
using System.Windows.Controls;
using System.Windows.Input;
using DataTable = System.Data.DataTable;

namespace ODBCImporter
{
    partial class Program
    {
        /// <summary>
        /// Shared import account; its ID stays at the default until LoadCreateImportUser runs, so
        /// records stamped before then would carry that default.
        /// </summary>
        public static readonly User ImportUser = new User
        {
            Anzeigename = "Import Benutzer",
            Benutzername = "importuser"
        };

        public static object guetePruefungenLock = new object();
        static readonly Dictionary<string, long> guetePruefungen = new Dictionary<string, long>();
        static readonly Regex isPhoneNumerRegex = new Regex(@"", RegexOptions.IgnoreCase);
        static readonly HashSet<long> mengeneinheiten = new HashSet<long>();

        /// <summary>
        /// A null or zero KalkulationID means the calculation is new. The insert's return value
        /// becomes its ID, so a second call updates the same row instead of inserting again.
        /// </summary>
        static void InsertUpdateKalkulation(IHaveCalculationWithTradeCalculation kalk)
        {
            if (kalk.KalkulationID == null || kalk.KalkulationID == 0)
            {
                kalk.KalkulationID = ConnectionHandler.SqlExecuteNonQuery(kalk.Kalkulation.ToInsertBuilder());
            }
            else
            {
                ConnectionHandler.SqlExecuteNonQuery(kalk.Kalkulation.ToUpdateBuilder());
            }
        }

        /// <summary>
        /// The caller's dictionary is the cache and is changed here. Only the dictionary is
        /// consulted, so a name already in the table but absent from it gets inserted again.
        /// </summary>
        static long LeiferantenFachgebietInsertIfUnknownAndGetID(string name, Dictionary<string, long> existing)
        {
            // Keys are upper-cased, so "Metall" and "METALL" resolve to the same row and ID.
            name = name.ToUpper();
            if (!existing.ContainsKey(name))
            {
                // The value returned by SqlExecuteNonQuery is used as the new row's ID.
                var id = ConnectionHandler.SqlExecuteNonQuery("INSERT INTO LieferantenFachgebiet (Bezeichnung) VALUES (" + name.ToSQLValueString() + ")");
                existing.Add(name, id);
                return id;
            }
            else
            {
                return existing[name];
            }
        }

        /// <summary>
        /// Looks the account up by user name and inserts it only when missing. Repeated runs
        /// therefore reuse one Mitarbeiter row.
        /// </summary>
        static void LoadCreateImportUser()
        {
            Console.WriteLine("Lade import user...");
            long? id = ConnectionHandler.SqlExecuteScalar<long?>("SELECT idMitarbeiter FROM Mitarbeiter WHERE Benutzername = " + ImportUser.Benutzername.ToSQLValueString());
            if (id.HasValue)
            {
                ImportUser.ID = id.Value;
            }
            else
            {
                ImportUser.ID = ConnectionHandler.SqlExecuteNonQuery(
                    string.Format("INSERT INTO Mitarbeiter (Anzeigename, Benutzername, Kennwort) VALUES ({0}, {1}, 'PLACEHOLDER_PASSWORD')",
                    ImportUser.Anzeigename.ToSQLValueString(), ImportUser.Benutzername.ToSQLValueString()));
            }

            Console.WriteLine($"{ImportUser.Benutzername}-ID: {ImportUser.ID}");
            Console.WriteLine();
        }


        static void Main(string[] args)
        {
            Console.WriteLine("Verfügbare CommandLine Optionen:");
            Console.WriteLine(" - nomonit: Kein Verbindungsmonitor anzeigen");
            Console.WriteLine(" - monit  : Verbindungsmonitor anzeigen");
            Console.WriteLine(" - upd    : Daten dürfen überschreiben werden");
            Console.WriteLine(" - type=  : I => Import; C => Export (CSV)");
            Console.WriteLine(" - dir=   : Ordner des alten Systems");
            Console.WriteLine("Beispiel: dir=C:\\WWS_EUR type=I nomonit");
            Console.WriteLine();

            // The loop starts at index 1, so entry 0 of ParsedCommands is never echoed, and
            // nothing prints when only that entry exists.
            if (CommandLineArgument.ParsedCommands.Count > 1)
            {
                Console.WriteLine("CommandLine Optionen angegeben: ");
                for (int i = 1; i < CommandLineArgument.ParsedCommands.Count; i++)
                {
                    // The -7 alignment pads keys to seven characters, matching the help list
                    // above.
                    Console.WriteLine($" - {CommandLineArgument.ParsedCommands[i].Key,-7}: {CommandLineArgument.ParsedCommands[i].Value}");
                }
                Console.WriteLine();
            }

            try
            {
                Console.WriteLine("App Init...");
                using (ConsoleProgress initProgress = new ConsoleProgress())
                {
                    initProgress.Message = "Lade Einstellungen...";
                    App.LoadSettings();
                    // Under a debugger, the pool size is forced to 50 whatever the settings say.
                    if (Debugger.IsAttached)
                        App.Config.DataBase.ConnectionCount = 50;

                    initProgress.Message = "Verbinde MySQL...";
                    // The progress maximum equals the connection count, and the callback below
                    // adds one per opened connection. The bar therefore reaches its end when the
                    // pool is full.
                    initProgress.Max = App.Config.DataBase.ConnectionCount;
                    initProgress.Value = 0;
                    initProgress.IsIndeterminate = false;

                    App.OpenConnection(new Action<int, MySqlConnection>((int i, MySqlConnection c) => initProgress.Increment()));


                    initProgress.Message = null;
                }

                OpenConnectionMonitor();
                

                if (!CommandLineArgument.ContainsKey("upd"))
                {
                    // Without "upd", every command created by the connection handler also goes
                    // through Current_CommandCreation, which keeps the rows already there.
                    KeepExistingRows();
                }

                DateTime start = DateTime.Now;

                Console.WriteLine("Verbinde OBDC..");
                // The folder comes from EnterDirectory and is used as the dbq of the dBase driver,
                // which treats the .dbf files in it as tables.
                string importDir = EnterDirectory();
                string connectionstring = "DRIVER={Microsoft dBase Driver (*.dbf)};dbq=" + importDir + ";";

                using (var odbcCon = new OdbcConnection(connectionstring))
                {
                    odbcCon.Open();
                    Console.WriteLine();
                    // The import user is resolved before either branch runs, so ImportUser.ID is
                    // set for everything that follows.
                    LoadCreateImportUser();

                    Console.WriteLine("Export zu CSV oder Import:");
                    Console.WriteLine(" I - Import zu MySQL");
                    Console.WriteLine(" C - CSV-Datei");

                    ConsoleKey? ckey = null;
                    // Only I/i or C/c are recognised; any other type value leaves ckey null, and
                    // the loop then reads a key instead.
                    if (CommandLineArgument.TryGetValue("type", out string cmdIC))
                    {
                        if (cmdIC == "I" || cmdIC == "i")
                        {
                            ckey = ConsoleKey.I;
                        }
                        else if (cmdIC == "C" || cmdIC == "c")
                        {
                            ckey = ConsoleKey.C;
                        }
                    }

                    bool invalidInput;
                    // ckey is cleared after every pass. An unknown key asks again, and a valid
                    // choice runs once and ends the loop. ReadKey(true) does not echo the key.
                    do
                    {
                        invalidInput = false;
                        if (!ckey.HasValue)
                        {
                            ckey = Console.ReadKey(true).Key;
                        }

                        if (ckey.HasValue)
                        {
                            switch (ckey.Value)
                            {
                                case ConsoleKey.I:
                                    Console.WriteLine();
                                    DoImport(odbcCon, importDir);
                                    break;
                                case ConsoleKey.C:
                                    Console.WriteLine();
                                    DoCSVExport(odbcCon, importDir);
                                    break;
                                default:
                                    invalidInput = true;
                                    break;
                            }
                        }
                        else
                        {
                            invalidInput = true;
                        }
                        ckey = null;
                    } while (invalidInput);
                }




                Console.WriteLine("Fertig!");
                // Duration in minutes rounded to two places; for example, 90 seconds prints as
                // 1.5.
                Console.WriteLine($"Dauer: {Math.Round((DateTime.Now - start).TotalMinutes, 2)} Minuten");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            // Keeps the console open until Enter is pressed, so the output can be read.
            Console.ReadLine();
        }

        private static void OpenConnectionMonitor()
        {
            // "nomonit" takes precedence over "monit" when both are given.
            if (CommandLineArgument.ContainsKey("nomonit"))
                return;

            bool openMonitor = false;
            if (CommandLineArgument.ContainsKey("monit"))
            {
                openMonitor = true;
            }
            else
            {
                Console.Write("Verbindungsmonitor anzeigen? (J/N): ");
                var s = Console.ReadKey().Key;
                // Only J or Enter opens the monitor; any other key declines.
                openMonitor = s == ConsoleKey.J || s == ConsoleKey.Enter;
            }

            if (!openMonitor)
                return;

            // As a background thread, it does not keep the process alive after Main returns. The
            // monitor window closes with the console.
            Thread t = new Thread(new ThreadStart(threadaction))
            {
                IsBackground = true
            };
            // WPF windows require a single-threaded apartment, which must be set before Start.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        /// <summary>
        /// Replaces every 0x1A byte anywhere in the file with a space, in place, so the file length
        /// never changes.
        /// </summary>
        private static void RemoveInvalidEndOfTableBytes(string file)
        {
            Console.WriteLine($"Removing invalid 0x1A from {file}");
            using (FileStream fs = File.Open(Path.Combine(file), FileMode.Open))
            {
                while (fs.Position != fs.Length)
                {
                    //look for invalid 0x1A
                    byte b = (byte)fs.ReadByte();
                    if (b == 0x1A)
                    {
                        fs.Position -= 1;
                        fs.WriteByte(0x20); //change to empty space
                    }
                }
            }
            Console.WriteLine("Done");
        }

        /// <summary>
        /// Objects that do not implement ICreateChangeInfo are left untouched. Created and changed
        /// fields get the same user, but DateTime.Now is read twice, so the two times can differ
        /// slightly.
        /// </summary>
        private static void TrySetICreateInfo(object obj)
        {
            if (obj is ICreateChangeInfo ic)
            {
                ic.ErstelltAm = DateTime.Now;
                ic.ErstelltVonMitarbeiter = ImportUser.ID;
                ic.GeaendertAm = DateTime.Now;
                ic.GeaendertVonMitarbeiter = ImportUser.ID;
            }
        }

        private static void threadaction()
        {
            // The App instance is created on this thread before the window.
            App a = new App();
            
            de.BrileTia.WELDELIO.WWS.GUI.Services.DBConnectionMonitor w = new de.BrileTia.WELDELIO.WWS.GUI.Services.DBConnectionMonitor();
            // ShowDialog blocks this thread until the monitor is closed.
            w.ShowDialog();
        }
    }
}
