using System;
using System.IO;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS;
using de.BrileTia.WELDELIO.WWS.MappableObjectFiles;
using de.BrileTia.WELDELIO.WWS.Objects;
using WWS.Tests.Data;
using Xunit;

namespace WWS.Tests.Documents
{
    /// <summary>
    /// The positions of the sales documents as their windows load and edit them, through the
    /// program's own non-WPF code (the position select of part 001, the work-plan template file).
    /// The position dialogs and list view models themselves load WPF and cannot run here.
    /// </summary>
    [Collection("Database")]
    public class PositionTests
    {
        private static readonly DateTime Day = new DateTime(2024, 5, 6);

        public PositionTests(DatabaseFixture db) { }

        private static T Insert<T>(T item) where T : MappableObjectID
        {
            item.ID = ConnectionHandler.SqlExecuteNonQuery(item.ToInsertBuilder());
            return item;
        }

        [Fact]
        public void OfferPositionsLoadWithTheirArticleAndSupplierName()
        {
            var artikel = Insert(new Artikel { Bezeichnung = "Welle P6", TeilKennzeichnung = "W-6", Versorgungsnummer = "V-6", ErstelltAm = Day });
            var lieferant = Insert(new Lieferant { Name = "Dreherei P6" });
            var angebot = Insert(new Angebot { Type = AngebotAuftragType.Angebot, ErstelltAm = Day });
            var mit = Insert(new AngebotAuftragPosition { AngebotID = angebot.ID, Position = 1, ArtikelID = artikel.ID, Lieferant = lieferant.ID });
            // Without article and supplier the position is still loaded.
            var ohne = Insert(new AngebotAuftragPosition { AngebotID = angebot.ID, Position = 2 });

            var loaded = ConnectionHandler.SqlExecuteMapAll<System.Collections.Generic.List<AngebotAuftragPosition>, AngebotAuftragPosition>(
                AngebotAuftragPosition.SelectAllCommandWhereFilter(nameof(AngebotAuftragPosition.AngebotID), angebot.ID));

            var p1 = Assert.Single(loaded, p => p.ID == mit.ID);
            Assert.Equal(("Welle P6", "W-6", "V-6", "Dreherei P6"), (p1.ArtikelBezeichnung, p1.ArtikelTeilekennzeichnung, p1.ArtikelVersorgungsnumer, p1.LieferantName));
            var p2 = Assert.Single(loaded, p => p.ID == ohne.ID);
            Assert.Equal((null, null), (p2.ArtikelBezeichnung, p2.LieferantName));
        }

        [Fact]
        public void WorkPlanTemplateHoldsEveryWorkPlanField()
        {
            var position = new AngebotAuftragPosition();
            var fields = typeof(IHaveArbeitsplan).GetProperties();
            foreach (var field in fields)
                field.SetValue(position, "Schritt " + field.Name);
            var file = Path.GetTempFileName();
            try
            {
                MappableObjectFile.Save<IHaveArbeitsplan, WorkPlanTemplateFile<IHaveArbeitsplan>, MappableObjectFileValue>(position, file);
                var loaded = new Artikel();
                MappableObjectFile.Load<IHaveArbeitsplan, WorkPlanTemplateFile<IHaveArbeitsplan>, MappableObjectFileValue>(loaded, file);

                Assert.Equal(11, fields.Length);
                Assert.All(fields, field => Assert.Equal("Schritt " + field.Name, field.GetValue(loaded)));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
