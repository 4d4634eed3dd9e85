/*
 * Loads whole tables once into in-memory `ILookup` indexes, so import code can find existing rows
 * without further queries, and writes changed objects back. `Lookups` reads each table with an
 * unfiltered select and indexes it either by numeric ID or by a composite string key from
 * `MakeKeyString`, where parts are joined with "_|_". `LookupsExtension` adds first-match
 * retrieval and parallel bulk updates over these collections, reporting progress to a console or
 * supplied `IProgress`.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using SqlHandler = de.BrileTia.Data.ConnectionHandler<MySqlConnector.MySqlConnection, MySqlConnector.MySqlCommand, MySqlConnector.MySqlDataReader, MySqlConnector.MySqlTransaction, MySqlConnector.MySqlConnectionStringBuilder>;

namespace ODBCImporter
{
    static class LookupsExtension
    {
        /// <summary>
        /// `ILookup` returns an empty sequence for an unknown key, so the loop body runs only when
        /// a match exists. It then returns the first item of that group and ignores any duplicates.
        /// </summary>
        public static bool TryGetFirst<TKey, TMappable>(this ILookup<TKey, TMappable> lookup, TKey key, out TMappable result)
        {
            foreach (var item in lookup[key])
            {
                result = item;
                return true;
            }
            result = default(TMappable);
            return false;
        }

        /// <summary>
        /// Updated Everything in der Collection sql 
        /// </summary>
        /// <typeparam name="TMappableID"></typeparam>
        /// <param name="coll"></param>
        /// <param name="progress"></param>
        public static void UpdateInDB<TMappableID>(this ICollection<TMappableID> coll, IProgress progress = null) where TMappableID : MappableObjectID
        {
            // Progress maximum is the collection's item count.
            InternalUpdateInDB(progress, coll.Count, coll);
        }

        /// <summary>
        /// Updated Everything in der Lookup im SQL 
        /// </summary>
        public static void UpdateInDB<TKey, TMappableID>(this ILookup<TKey, TMappableID> lookup, IProgress progress = null) where TMappableID : MappableObjectID
        {
            // Flattens all groups into one item sequence so the shared update routine can consume
            // it.
            IEnumerable<TMappableID> GetEnumerator(ILookup<TKey, TMappableID> l)
            {
                foreach (var grp in l)
                {
                    foreach (var item in grp)
                    {
                        yield return item;
                    }
                }
            }

            // `ILookup.Count` is the number of keys, not items, so with duplicate keys the
            // progress maximum is lower than the number of updates.
            InternalUpdateInDB(progress, lookup.Count, GetEnumerator(lookup));
        }

        private static void InternalUpdateInDB<T>(IProgress progress, int count, IEnumerable<T> enumerator) where T : IMappable
        {
            // Remembers whether the progress object was created here, so only that one is disposed
            // in the finally block.
            bool setNull = false;
            try
            {
                if (progress == null)
                {
                    setNull = true;
                    progress = new ConsoleProgress();
                }

                // The "Base" suffix is stripped for display, e.g. `ArtikelBase` shows as "Update
                // Lookup Artikel".
                progress.Message = "Update Lookup " + typeof(T).Name.Replace("Base", "");
                progress.Max = count;
                progress.Value = 0;
                progress.IsIndeterminate = false;

                // Items are updated concurrently, so progress increments and update statements run
                // in no fixed order. `progress.Increment` must tolerate calls from several
                // threads.
                Parallel.ForEach(enumerator, item =>
                {
                    progress.Increment();
                    SqlHandler.SqlExecuteNonQuery(item.ToUpdateBuilder(false));
                });
            }
            finally
            {
                // Resets to indeterminate even when an update throws, leaving the display in its
                // idle state.
                progress.IsIndeterminate = true;
                if (setNull)
                {
                    ((ConsoleProgress)progress).Dispose();
                }
            }
        }
    }


    class Lookups
    {
        /// <summary>
        /// Each table is read once here. Every property is an immutable snapshot from construction
        /// time and does not see rows inserted later.
        /// </summary>
        public Lookups()
        {
            Console.WriteLine("Lade lookups...");
            using (var progress = new ConsoleProgress())
            {
                progress.IsIndeterminate = true;
                progress.Message = "Artikel";
                var all = GetAllElements<ArtikelBase>();
                // `MakeKeyString` throws `ArgumentNullException` for a null first part, so any
                // article with a null `Bezeichnung` makes construction fail.
                Artikel = all.ToLookup(
                a => MakeArtikelKey(a.Bezeichnung, a.TeilKennzeichnung, a.Versorgungsnummer));
                // The same article list is indexed twice. Several articles can share a
                // `TeilKennzeichnung`.
                ArtikelByTKZ = all.ToLookup(a => a.TeilKennzeichnung);

                progress.Message = "Kunden";
                KundeByID = LookupByID<Kunde>();

                progress.Message = "Lieferant";
                LieferantByID = LookupByID<Lieferant>();

                progress.Message = "Standardadressen";
                var allAdresse = GetAllElements<PersonenAdresseBase>();
                // Only addresses with a customer ID enter this index. An address carrying both IDs
                // appears in both indexes.
                KundenAdresseByKundenNummer = allAdresse
                    .Where(a => a.KundenID.HasValue)
                    .ToLookup(a => a.KundenID.Value);
                LieferantenAdresseByLieferantNummer = allAdresse
                    .Where(a => a.LieferantenID.HasValue)
                    .ToLookup(a => a.LieferantenID.Value);

                progress.Message = "Bestellungen";

                // Selects all `Bestellung` columns plus `AngebotAuftragNummer` from the related
                // `Auftrag`. The left join keeps orders without an `Auftrag`, whose number then
                // comes back empty.
                var bestellungsQuery = new SelectBuilder()
                {
                    Fields = new FieldCollection
                            {
                                TableName.FromMappableObject<Bestellung>(),
                                Field.FromMappableObject<Auftrag, Bestellung>("AngebotAuftragNummer", "AngebotAuftragNummer")
                            },
                    From = JoinBuilder.FromMappableRelation<Bestellung, Auftrag>(Join.Left)
                };
                var bestellungen = SqlHandler.SqlExecuteMapAll<Bestellung>(bestellungsQuery);

                BestellungByID = bestellungen
                    .ToLookup(b => b.ID);

                // Orders without an `AngebotAuftragNummer` get a key ending in the separator, e.g.
                // supplier 42 gives "42_|_", and they all collide under that key.
                BestellungByLieferantAndAngebotAuftragNummer = bestellungen
                    .ToLookup(b => MakeBestellungKey(b.LieferantID, b.AngebotAuftragNummer));

                progress.Message = "Bestellung Positionen";
                var allBestellungsPos = GetAllElements<BestellungPositionBase>();
                BestellungPositionenByBestellungAndArtikelID = allBestellungsPos
                    .ToLookup(p => MakeBestellungPositionKey(p.BestellungID, p.ArtikelID));

                progress.Message = "Eingangsrechnungen";
                // The list loaded for the ID index is reused for the second index instead of
                // querying the table again.
                EingangsRechnungByID = LookupByID<EingangsRechnungBase>(out var allRechnungen);
                // A null `LieferantID` is the first key part and makes `MakeKeyString` throw
                // during construction.
                EingangsRechnungByLieferantAndRechnungsnummer = allRechnungen.ToLookup(
                    r => MakeEingangsrechnungKey(r.LieferantID, r.Rechnungsnummer));

                progress.Message = "Kostenstellen";
                KostenstelleByID = LookupByID<Kostenstelle>();

                // Clearing the message before disposal leaves no table name on the console line.
                progress.Message = null;
            }
            Console.WriteLine();
        }

        public ILookup<string, ArtikelBase> Artikel { get; }
        public ILookup<string, ArtikelBase> ArtikelByTKZ { get; }
        public ILookup<long, Bestellung> BestellungByID { get; }
        public ILookup<string, Bestellung> BestellungByLieferantAndAngebotAuftragNummer { get; }
        public ILookup<string, BestellungPositionBase> BestellungPositionenByBestellungAndArtikelID { get; }
        public ILookup<long, EingangsRechnungBase> EingangsRechnungByID { get; }
        public ILookup<string, EingangsRechnungBase> EingangsRechnungByLieferantAndRechnungsnummer { get; }
        public ILookup<long, Kostenstelle> KostenstelleByID { get; }
        public ILookup<long, Kunde> KundeByID { get; }
        public ILookup<long, PersonenAdresseBase> KundenAdresseByKundenNummer { get; }
        public ILookup<long, Lieferant> LieferantByID { get; }
        public ILookup<long, PersonenAdresseBase> LieferantenAdresseByLieferantNummer { get; }

        public static string MakeArtikelKey(string bezeichnung, string teilekennzeichnung, string versorgungsnummer)
        {
            return MakeKeyString(bezeichnung, teilekennzeichnung, versorgungsnummer);
        }

        public static string MakeBestellungKey(long lieferantID, long? angebotAuftragNummer)
        {
            // Example: supplier 42 and number 7 give "42_|_7".
            return MakeKeyString(lieferantID.ToString(), angebotAuftragNummer?.ToString());
        }

        public string MakeBestellungPositionKey(long bestellungID, long artikelID)
        {
            return MakeKeyString(bestellungID.ToString(), artikelID.ToString());
        }

        public string MakeEingangsrechnungKey(long? lieferantID, string rechnungsnummer)
        {
            return MakeKeyString(lieferantID?.ToString(), rechnungsnummer);
        }

        /// <summary>
        /// Builds the key exactly as the `Artikel` index does, so the same null rule applies to
        /// `bezeichnung`. The result is the first matching article.
        /// </summary>
        public bool TryGetArtikel(string bezeichnung, string teilekennzeichnung, string versorgungsnummer, out ArtikelBase result)
        {
            var key = MakeArtikelKey(bezeichnung, teilekennzeichnung, versorgungsnummer);
            return Artikel.TryGetFirst(key, out result);
        }

        /// <summary>
        /// Unfiltered select of every column of `T`'s table, mapped into a new list.
        /// </summary>
        private static List<T> GetAllElements<T>() where T : MappableObject, new()
        {
            return SqlHandler.SqlExecuteMapAll<List<T>, T>(new SelectBuilder()
            {
                Fields = TableName.FromMappableObject<T>(),
                From = TableName.FromMappableObject<T>()
            });
        }

        private static ILookup<long, T> LookupByID<T>() where T : MappableObjectID, new()
        {
            return LookupByID<T>(out var _);
        }


        private static ILookup<long, T> LookupByID<T>(out List<T> all) where T : MappableObjectID, new()
        {
            all = GetAllElements<T>(); ;
            return all.ToLookup(i => i.ID);
        }

        /// <summary>
        /// Joins parts with "_|_" in the given order. A null later part appends nothing, so null
        /// and an empty string give the same key, e.g. ("5", null) and ("5", "") both yield "5_|_".
        /// </summary>
        private static string MakeKeyString(string firstKeyPart, params string[] otherKeyParts)
        {
            if (firstKeyPart == null)
            {
                throw new ArgumentNullException(nameof(firstKeyPart));
            }

            // 256 is only the initial buffer capacity. Longer keys still grow the builder.
            var key = new StringBuilder(256);
            key.Append(firstKeyPart);
            if (!otherKeyParts.IsEmpty())
            {
                for (int i = 0; i < otherKeyParts.Length; i++)
                {
                    key.Append("_|_");
                    key.Append(otherKeyParts[i]);
                }
            }
            return key.ToString();
        }
    }
}
