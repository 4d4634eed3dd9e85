using System;
using System.Collections.Generic;
using System.IO;
using de.BrileTia.Core.IO;
using System.Linq;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS;
using de.BrileTia.WELDELIO.WWS.Objects;
using WWS.Tests.Data;
using Xunit;

namespace WWS.Tests.MasterData
{
    /// <summary>
    /// Master data (part 011) through the code its editors run. The list and editor view models
    /// themselves (ListEditViewModelBase, ErstellenBearbeitenViewModelBase) cannot be loaded under
    /// Mono: their static CurrentAppEx property names AppEx, a WPF Application. So these tests take
    /// the steps those view models take: the records' default builders, the key of the person
    /// mapped onto a new address or contact, the join helpers and the drawing file helpers.
    /// </summary>
    [Collection("Database")]
    public class MasterDataTests
    {
        /// <summary>
        /// Names carry this per-run suffix, so they do not meet rows of earlier runs in the shared
        /// database.
        /// </summary>
        private static readonly string Unique = Guid.NewGuid().ToString("N").Substring(0, 8);

        public MasterDataTests(DatabaseFixture db) { }

        /// <summary>
        /// The list editors' AddCommand: inserts in a transaction and, with an auto-increment key,
        /// gives the item the new key.
        /// </summary>
        private static T Add<T>(T item, bool insertUsesAutoIncrementKey) where T : MappableWWSObject
        {
            long id = 0;
            // Without an auto-increment key the insert passes the item's own key. With one,
            // ExecuteNonQuery returns the new key, which is then set on the item.
            ConnectionHandler.SqlUseTransaction(t => { id = t.ExecuteNonQuery(item.ToInsertBuilder(!insertUsesAutoIncrementKey)); });
            if (insertUsesAutoIncrementKey)
                item.SetIdentifyingValue(id);
            return item;
        }

        private static SelectBuilder SelectByID<T>(long id) where T : MappableObjectID => new SelectBuilder
        {
            // Selects all columns of the record's table by its ID.
            Fields = new FieldCollection { TableName.FromMappableObject<T>() },
            From = TableName.FromMappableObject<T>(),
            Where = FieldValueComparer.FromMappableObject<T>(nameof(MappableObjectID.ID), Operator.Equal, id)
        };

        [Fact]
        public void CustomerWithAddressAndContactIsSavedAndLoadedBack()
        {
            var kunde = new Kunde { Name = "Kunde " + Unique, Webseite = "example.org" };
            kunde.ID = ConnectionHandler.SqlExecuteNonQuery(kunde.ToInsertBuilder());

            // New addresses and contacts are linked by mapping the person's key column onto them.
            var personKey = new Dictionary<string, object> { { kunde.GetPrimaryValues().First().Key, kunde.ID } };
            var adresse = new PersonenAdresse { Bezeichnung = "Sitz", Name1 = kunde.Name, Strasse = "Weg 1", PLZ = "50667", Ort = "Köln" };
            adresse.Map(personKey);
            var kontakt = new Ansprechpartner { Bezeichnung = "Einkauf", Name = "Frau Ä", Telefon = "0221 1" };
            kontakt.Map(personKey);
            Assert.Equal(kunde.ID, adresse.KundenID);
            Assert.Null(adresse.LieferantenID);
            Assert.Equal(kunde.ID, kontakt.KundenID);

            adresse.ID = ConnectionHandler.SqlExecuteNonQuery(adresse.ToInsertBuilder(true));
            kontakt.ID = ConnectionHandler.SqlExecuteNonQuery(kontakt.ToInsertBuilder(true));
            Assert.True(adresse.ID > 0 && kontakt.ID > 0);
            kunde.Standartadresse = adresse.ID;
            // The update must touch exactly the one customer row.
            Assert.Equal(1, ConnectionHandler.SqlExecuteNonQuery(kunde.ToUpdateBuilder()));

            var loaded = MappableObjectID.SelectAndMapSingle<Kunde>(kunde.ID);
            Assert.Equal(kunde.Name, loaded.Name);
            Assert.Equal(adresse.ID, loaded.Standartadresse);
            // Follows the customer's Standartadresse to the address row.
            var standard = PersonenenAdresseHelper.GetStandartAdresse<Kunde>(kunde.ID);
            Assert.Equal("Weg 1", standard.Strasse);
            Assert.Equal(kunde.ID, standard.KundenID);
            var loadedKontakt = Assert.Single(ConnectionHandler.SqlExecuteMapAll<Ansprechpartner>(new SelectBuilder
            {
                Fields = TableName.FromMappableObject<Ansprechpartner>(),
                From = JoinBuilder.FromMappableRelation<Ansprechpartner, Kunde>(),
                Where = FieldValueComparer.FromMappableObject<Kunde>(nameof(Kunde.ID), Operator.Equal, kunde.ID)
            }));
            Assert.Equal("Frau Ä", loadedKontakt.Name);

            // A supplier's key goes into the supplier column of the same tables.
            var lieferantKontakt = new Ansprechpartner();
            // The supplier's key column maps to LieferantenID and leaves KundenID empty.
            lieferantKontakt.Map(new Dictionary<string, object> { { new Lieferant().GetPrimaryValues().First().Key, 7L } });
            Assert.Equal(7L, lieferantKontakt.LieferantenID);
            Assert.Null(lieferantKontakt.KundenID);

            // A customer without a default address has none.
            var ohne = new Kunde { Name = "Ohne " + Unique };
            ohne.ID = ConnectionHandler.SqlExecuteNonQuery(ohne.ToInsertBuilder());
            // Null, not an exception, when Standartadresse is unset.
            Assert.Null(PersonenenAdresseHelper.GetStandartAdresse<Kunde>(ohne.ID));
        }

        [Fact]
        public void ArticleWithDefaultSupplierAndChildLinkIsSavedAndLoadedBack()
        {
            var lieferant = new Lieferant { Name = "Lieferant " + Unique };
            lieferant.ID = ConnectionHandler.SqlExecuteNonQuery(lieferant.ToInsertBuilder());
            var einheit = Add(new Mengeneinheit { Bezeichnung = "Stk " + Unique }, true);
            var artikel = new Artikel { Bezeichnung = "Baugruppe " + Unique, StandartLieferant = lieferant.ID, MengeneinheitID = einheit.ID };
            artikel.ID = ConnectionHandler.SqlExecuteNonQuery(artikel.ToInsertBuilder());
            var teil = new Artikel { Bezeichnung = "Teil " + Unique, MengeneinheitID = einheit.ID };
            teil.ID = ConnectionHandler.SqlExecuteNonQuery(teil.ToInsertBuilder());

            var loaded = Assert.Single(ConnectionHandler.SqlExecuteMapAll<Artikel>(SelectByID<Artikel>(artikel.ID).AddLieferantSelectAndJoin<Artikel>(nameof(Artikel.StandartLieferant), nameof(Artikel.StandartLieferantName))));
            Assert.Equal(lieferant.Name, loaded.StandartLieferantName);
            Assert.Equal(lieferant.ID, loaded.StandartLieferant);

            // Without a default supplier only the optional (LEFT) join keeps the article.
            Assert.Empty(ConnectionHandler.SqlExecuteMapAll<Artikel>(SelectByID<Artikel>(teil.ID).AddLieferantSelectAndJoin<Artikel>(nameof(Artikel.StandartLieferant), nameof(Artikel.StandartLieferantName))));
            var ohneLieferant = Assert.Single(ConnectionHandler.SqlExecuteMapAll<Artikel>(SelectByID<Artikel>(teil.ID).AddLieferantSelectAndJoin<Artikel>(nameof(Artikel.StandartLieferant), nameof(Artikel.StandartLieferantName), true)));
            Assert.Null(ohneLieferant.StandartLieferantName);

            // The child link has no auto-increment key: it is inserted with its key pair.
            var link = Add(new ArtikelLinks { Oberartikel = artikel.ID, Unterartikel = teil.ID, Menge = 3, SortIndex = 1 }, false);
            var kinder = ConnectionHandler.SqlExecuteMapAll<Artikel>(new SelectBuilder
            {
                Fields = TableName.FromMappableObject<Artikel>(),
                From = JoinBuilder.FromMappableObject<ArtikelLinks, Artikel>(Join.Inner, nameof(ArtikelLinks.Unterartikel), Operator.Equal, nameof(Artikel.ID)),
                Where = FieldValueComparer.FromMappableObject<ArtikelLinks>(nameof(ArtikelLinks.Oberartikel), Operator.Equal, artikel.ID)
            }.AddMengeneinheitSelectAndJoin<Artikel>(nameof(Artikel.MengeneinheitID), nameof(Artikel.MengeneinheitBezeichnung), false));
            var kind = Assert.Single(kinder);
            Assert.Equal(teil.ID, kind.ID);
            Assert.Equal(einheit.Bezeichnung, kind.MengeneinheitBezeichnung);
            // Deleting by the key pair removes exactly one row.
            Assert.Equal(1, ConnectionHandler.SqlExecuteNonQuery(link.ToDeleteBuilder()));
        }

        [Fact]
        public void UnitIsInsertedUpdatedAndDeletedAsTheListEditorDoes()
        {
            var einheit = Add(new Mengeneinheit { Bezeichnung = "kg " + Unique }, true);
            Assert.True(einheit.ID > 0);
            Assert.Equal(einheit.ID, einheit.GetIdentifyingValue());
            Assert.Equal(einheit.Bezeichnung, MappableObjectID.SelectAndMapSingle<Mengeneinheit>(einheit.ID).Bezeichnung);

            // The editor edits a clone, writes it, then copies its values back onto the listed
            // item.
            var geaendert = einheit.Clone<Mengeneinheit>();
            geaendert.Bezeichnung = "Kilogramm " + Unique;
            ConnectionHandler.SqlUseTransaction(t => { t.ExecuteNonQuery(geaendert.ToUpdateBuilder()); });
            einheit.UpdateWWSProperties(geaendert);
            Assert.Equal(geaendert.Bezeichnung, einheit.Bezeichnung);
            Assert.Equal(geaendert.Bezeichnung, MappableObjectID.SelectAndMapSingle<Mengeneinheit>(einheit.ID).Bezeichnung);

            // Nothing guards a unit in use (no check in the code, no foreign key in the schema):
            // the article keeps its unit ID and loads with no unit name.
            var artikel = new Artikel { Bezeichnung = "Sand " + Unique, MengeneinheitID = einheit.ID };
            artikel.ID = ConnectionHandler.SqlExecuteNonQuery(artikel.ToInsertBuilder());
            Assert.Equal(1, ConnectionHandler.SqlExecuteNonQuery(einheit.ToDeleteBuilder()));
            Assert.Null(MappableObjectID.SelectAndMapSingle<Mengeneinheit>(einheit.ID));
            var verwaist = Assert.Single(ConnectionHandler.SqlExecuteMapAll<Artikel>(SelectByID<Artikel>(artikel.ID).AddMengeneinheitSelectAndJoin<Artikel>(nameof(Artikel.MengeneinheitID), nameof(Artikel.MengeneinheitBezeichnung), false)));
            Assert.Equal(einheit.ID, verwaist.MengeneinheitID);
            Assert.Null(verwaist.MengeneinheitBezeichnung);
        }

        [Fact]
        public void DrawingIsCopiedIntoTheDrawingsFolderWithItsRowAndRemovedAgain()
        {
            // LocalApplicationSettings.Current is static, so it is restored in finally for the
            // other tests.
            var previous = LocalApplicationSettings.Current;
            var folder = Path.Combine(Path.GetTempPath(), "wws-t11-" + Unique);
            var source = Path.Combine(Path.GetTempPath(), "wws-t11-" + Unique + ".pdf");
            // 10000 bytes copied in 4096-byte blocks make three blocks (4096, 4096, 1808), so
            // three progress reports, the last being 1.0.
            var content = Enumerable.Range(0, 10000).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(source, content);
            try
            {
                LocalApplicationSettings.Current = new LocalApplicationSettings();
                LocalApplicationSettings.Current.Paths.TechnicalDrawings = folder;
                Directory.CreateDirectory(folder);

                var zeichnung = new Zeichnung { Bezeichnung = "Blatt " + Unique, ArtikelID = 1 };
                zeichnung.Speicherort = Zeichnung.GetFinalFileNameFromSourceFile(source, false);
                Assert.Equal(Path.GetFileName(source), Path.GetFileName(zeichnung.Speicherort));
                Assert.StartsWith("Vorschau_", Path.GetFileName(Zeichnung.GetFinalFileNameFromSourceFile(source, true)));
                // Each call gives a new target name, so it is taken once and kept in Speicherort.
                Assert.NotEqual(zeichnung.Speicherort, Zeichnung.GetFinalFileNameFromSourceFile(source, false));
                // Speicherort is relative; AbsoluteFilePath resolves it under the drawings folder.
                Assert.StartsWith(folder + Path.DirectorySeparatorChar, zeichnung.AbsoluteFilePath);

                // The drawing's own folder has to exist before the copy.
                Directory.CreateDirectory(Path.GetDirectoryName(zeichnung.AbsoluteFilePath));
                var fortschritt = new List<double>();
                LSFile.CopyFile(source, zeichnung.AbsoluteFilePath, p => { fortschritt.Add(p); return true; }, 4096);
                Assert.Equal(content, File.ReadAllBytes(zeichnung.AbsoluteFilePath));
                Assert.Equal(3, fortschritt.Count);
                Assert.Equal(1.0, fortschritt.Last());

                Add(zeichnung, true);
                var loaded = MappableObjectID.SelectAndMapSingle<Zeichnung>(zeichnung.ID);
                Assert.Equal(zeichnung.AbsoluteFilePath, loaded.AbsoluteFilePath);

                // Deleting the row then its file and the drawing's own folder (not the drawings folder).
                ConnectionHandler.SqlExecuteNonQuery(loaded.ToDeleteBuilder());
                loaded.TryDeleteFile();
                loaded.TryDeletePreviewFile();
                // Removes only the drawing's own folder; the drawings folder must stay.
                loaded.TryDeleteDirectory();
                Assert.False(Directory.Exists(Path.GetDirectoryName(zeichnung.AbsoluteFilePath)));
                Assert.True(Directory.Exists(folder));
                Assert.Null(MappableObjectID.SelectAndMapSingle<Zeichnung>(zeichnung.ID));

                // A cancelled copy stops after the first block and leaves the part.
                var teil = Path.Combine(folder, "teil.pdf");
                // Returning false from the progress callback stops the copy after the first block,
                // and the partial file is kept.
                LSFile.CopyFile(source, teil, p => false, 4096);
                Assert.Equal(4096, new FileInfo(teil).Length);
            }
            finally
            {
                LocalApplicationSettings.Current = previous;
                File.Delete(source);
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }
    }
}
