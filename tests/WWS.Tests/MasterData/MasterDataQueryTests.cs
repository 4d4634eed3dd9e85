using System;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Services;
using de.BrileTia.WELDELIO.WWS.Objects;
using WWS.Tests.Data;
using Xunit;

namespace WWS.Tests.MasterData
{
    /// <summary>
    /// The queries of the master-data jobs that run outside the view models: the drawing import's
    /// look-up of a file's article and of its drawing already imported.
    /// </summary>
    [Collection("Database")]
    public class MasterDataQueryTests
    {
        private static readonly string Unique = Guid.NewGuid().ToString("N").Substring(0, 8);

        public MasterDataQueryTests(DatabaseFixture db) { }

        [Fact]
        public void DrawingImportTicksOnlyDrawingsNotYetImported()
        {
            var importer = new ImportDrawingsFromCDViewModel.ImporterBundeswehrTKZ();
            var tkz = "TKZ" + Unique;
            var artikel = new Artikel { Bezeichnung = "Welle " + Unique, TeilKennzeichnung = tkz };
            artikel.ID = ConnectionHandler.SqlExecuteNonQuery(artikel.ToInsertBuilder());

            Assert.True(importer.GetInfos("/cd/" + tkz + "_blatt1.pdf", out var gefunden, out var bezeichnung, out var vorhanden));
            Assert.Equal(artikel.ID, gefunden.ID);
            Assert.Equal(tkz, bezeichnung);
            Assert.False(vorhanden);

            // Once a drawing of that article and name exists, the file is not ticked again.
            ConnectionHandler.SqlExecuteNonQuery(new Zeichnung { ArtikelID = artikel.ID, Bezeichnung = tkz, Speicherort = tkz + ".pdf" }.ToInsertBuilder());
            Assert.True(importer.GetInfos("/cd/" + tkz + "_blatt1.pdf", out _, out _, out vorhanden));
            Assert.True(vorhanden);

            // An article named as its part code has no drawing for that alone.
            var gleich = new Artikel { Bezeichnung = "G" + tkz, TeilKennzeichnung = "G" + tkz };
            gleich.ID = ConnectionHandler.SqlExecuteNonQuery(gleich.ToInsertBuilder());
            Assert.True(importer.GetInfos("/cd/G" + tkz + ".pdf", out gefunden, out _, out vorhanden));
            Assert.Equal(gleich.ID, gefunden.ID);
            Assert.False(vorhanden);
        }
    }
}
