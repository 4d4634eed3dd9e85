using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using de.BrileTia.Data;
using de.BrileTia.WELDELIO.WWS;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.MappableObjectFiles;
using de.BrileTia.WELDELIO.WWS.Objects;
using WWS.Tests.Data;
using Xunit;
using static WWS.Tests.Documents.DocumentTests;

namespace WWS.Tests.Documents
{
    /// <summary>
    /// The positions of the sales documents as their windows load, edit and print them, through the
    /// program's own non-WPF code (the position select of part 001, the work-plan template file,
    /// the supplier-inquiry and work-plan print data). The windows and view models load WPF and
    /// cannot run here.
    /// </summary>
    [Collection("Database")]
    public class PositionTests
    {
        /// <summary>
        /// A fixed date keeps the asserts independent of the clock.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 5, 6);

        private readonly DatabaseFixture db;

        public PositionTests(DatabaseFixture db) => this.db = db;

        private static List<AngebotAuftragPosition> PositionsOf(Angebot angebot) =>
            ConnectionHandler.SqlExecuteMapAll<List<AngebotAuftragPosition>, AngebotAuftragPosition>(
                AngebotAuftragPosition.SelectAllCommandWhereFilter(nameof(AngebotAuftragPosition.AngebotID), angebot.ID));

        [Fact]
        public void OfferPositionsLoadWithTheirArticleAndSupplierName()
        {
            var artikel = Insert(new Artikel { Bezeichnung = "Welle P6", TeilKennzeichnung = "W-6", Versorgungsnummer = "V-6", ErstelltAm = Day });
            var lieferant = Insert(new Lieferant { Name = "Dreherei P6" });
            var angebot = Insert(new Angebot { Type = AngebotAuftragType.Angebot, ErstelltAm = Day });
            // Lieferant holds the supplier's ID; the loaded name comes from the join.
            var mit = Insert(new AngebotAuftragPosition { AngebotID = angebot.ID, Position = 1, ArtikelID = artikel.ID, Lieferant = lieferant.ID });
            // Without article and supplier the position is still loaded.
            var ohne = Insert(new AngebotAuftragPosition { AngebotID = angebot.ID, Position = 2 });

            // The select joins the article and supplier; a position without them must still come
            // back.
            var loaded = PositionsOf(angebot);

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
            // Every work-plan property has to be a settable string for this to run.
            foreach (var field in fields)
                field.SetValue(position, "Schritt " + field.Name);
            var file = Path.GetTempFileName();
            try
            {
                MappableObjectFile.Save<IHaveArbeitsplan, WorkPlanTemplateFile<IHaveArbeitsplan>, MappableObjectFileValue>(position, file);
                // Loaded into another type: the file holds only the interface's fields, not the
                // saving type.
                var loaded = new Artikel();
                MappableObjectFile.Load<IHaveArbeitsplan, WorkPlanTemplateFile<IHaveArbeitsplan>, MappableObjectFileValue>(loaded, file);

                // Adding a work-plan field changes this count and needs checking here.
                Assert.Equal(11, fields.Length);
                Assert.All(fields, field => Assert.Equal("Schritt " + field.Name, field.GetValue(loaded)));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SupplierInquiriesOfAnOfferArePrintedPerSupplierWithTheirPositions()
        {
            var artikel = Insert(new Artikel { Bezeichnung = "Flansch P14", ErstelltAm = Day });
            var adresse = Insert(new PersonenAdresse { Bezeichnung = "Anfragen", Name1 = "Gießerei P14", Ort = "Ulm" });
            var letzteSeite = Insert(new DruckFormular { Bezeichnung = "AGB Gießerei", InhalTyp = DruckInhaltType.Direkt, Inhalt = "<FlowDocument/>" });
            var giesserei = Insert(new Lieferant { Name = "A Gießerei P14", Anfrageadresse = adresse.ID, StandardLetztSeite = letzteSeite.ID });
            var haerterei = Insert(new Lieferant { Name = "B Härterei P14" });
            var angebot = Insert(new Angebot { Type = AngebotAuftragType.Angebot, ErstelltAm = Day });
            // p2 is inserted before p1, so position order and insertion order differ.
            var p2 = Insert(new AngebotAuftragPosition { AngebotID = angebot.ID, Position = 2, ArtikelID = artikel.ID, Anfragemenge = 5 });
            var p1 = new AngebotAuftragPosition { AngebotID = angebot.ID, Position = 1, ArtikelID = artikel.ID };
            // p1 has no inquiry quantity of its own, only the calculated 3.
            p1.Kalkulation.Menge = 3;
            p1.InsertOrUpdateCalculationInDB(db.Handler);
            Insert(p1);
            Lieferantenanfrage Anfrage(AngebotAuftragPosition position, Lieferant lieferant, int? menge = null, DateTime? gedruckt = null) =>
                Insert(new Lieferantenanfrage { AngebotAuftragPositionsID = position.ID, LieferantID = lieferant.ID, Anfragemenge = menge, LastPrintDate = gedruckt, AnfrageDatum = Day });
            // a2 is already printed; a1 asks the supplier for 7.
            var a2 = Anfrage(p2, giesserei, gedruckt: Day);
            var a1 = Anfrage(p1, giesserei, 7);
            Anfrage(p2, haerterei);
            // An inquiry of another offer's position is not printed with this offer.
            Anfrage(Insert(new AngebotAuftragPosition { AngebotID = Insert(new Angebot { Type = AngebotAuftragType.Angebot, ErstelltAm = Day }).ID, Position = 1, ArtikelID = artikel.ID }), haerterei);
            var dokument = Insert(new DruckFormular { Bezeichnung = "Anfrage", InhalTyp = DruckInhaltType.Direkt, Inhalt = "<FlowDocument/>" });
            var standardLetzteSeite = Insert(new DruckFormular { Bezeichnung = "AGB", InhalTyp = DruckInhaltType.Direkt, Inhalt = "<FlowDocument/>" });
            var forms = new PrintFormSelectionData(PrintFormKey.Liferantenanfragen) { Document = dokument, LastPage = standardLetzteSeite };

            // Only inquiries on this offer's positions are loaded.
            var infos = LieferantenAnfragePrintInfo.Load(angebot, PositionsOf(angebot), forms);

            // One entry per supplier; the foundry comes first, with both the lower ID and the name
            // starting "A".
            Assert.Equal(new[] { giesserei.ID, haerterei.ID }, infos.Select(i => i.LieferantID));
            var g = infos[0];
            // The inquiry address comes from the supplier's Anfrageadresse.
            Assert.Equal(("A Gießerei P14", "Ulm", angebot.ID), (g.Lieferantenanfage.Name, g.Lieferantenanfage.Adresse.Ort, g.Lieferantenanfage.AngebotAuftrag.ID));
            // In position order: the quantity asked of the supplier, else the offer's, else the
            // calculated; the printed inquiry is not marked for print again.
            Assert.Equal(new[] { (a1.ID, 1, 7, true), (a2.ID, 2, 5, false) }, g.Positions.Select(p => (p.LieferantenanfrageID, p.Position, p.Menge.Value, p.IncludeInPrint)));
            // a1's quantity 7 is the supplier's; a2's 5 is p2's Anfragemenge. The calculated 3 is
            // kept on its own as well.
            Assert.Equal(("Flansch P14", 3), (g.Positions.First().Bezeichnung, g.Positions.First().MengeKalkulation.Value));
            // a2 has been printed, so one of two positions is printed.
            Assert.Equal((1, 2), (g.CountOfPositionsToPrint, g.CountOfPositions));
            // The supplier's own last page replaces the one chosen in the forms.
            Assert.Equal((dokument.ID, letzteSeite.ID), (g.SelectedPrintForms.Document.ID, g.SelectedPrintForms.LastPage.ID));
            var h = infos[1];
            // The hardening shop gets only p2; its inquiry on the other offer is left out.
            Assert.Equal(p2.ID, Assert.Single(h.Positions).IDAnfragePosition);
            Assert.Equal(standardLetzteSeite.ID, h.SelectedPrintForms.LastPage.ID);
            // The default last page is used for this supplier, and the shared forms object is not
            // altered.
            Assert.Equal(standardLetzteSeite.ID, forms.LastPage.ID);
        }

        [Fact]
        public void WorkPlanPrintCarriesTheOrderWithItsCustomerAndTheListedPositionWithArticleAndWorkPlan()
        {
            var kunde = Insert(new Kunde { Name = "Kunde P33" });
            var artikel = Insert(new Artikel { Bezeichnung = "Welle P33", ErstelltAm = Day });
            var auftrag = Insert(new Auftrag { KundeID = kunde.ID, Type = AngebotAuftragType.Auftrag, Datum = Day, ErstelltAm = Day });
            Insert(new AngebotAuftragPosition { AuftragID = auftrag.ID, Position = 1, ArtikelID = artikel.ID, ArbeitsplanSchweißenBearbeiten = "WIG" });
            // The position as the order window's list holds it.
            var position = ConnectionHandler.SqlExecuteMapAll<List<AngebotAuftragPosition>, AngebotAuftragPosition>(
                AngebotAuftragPosition.SelectAllCommandWhereFilter(nameof(AngebotAuftragPosition.AuftragID), auftrag.ID)).Single();

            // The plan has to bring the order's customer and the position's article with it.
            var plan = PrintAuftragHelper.CreateArbeitsplan(auftrag, position);

            Assert.Equal((auftrag.ID, "Kunde P33"), (plan.Auftrag.ID, plan.Auftrag.Kunde.Name));
            Assert.Equal((position.ID, "Welle P33", "WIG"), (plan.Position.ID, plan.Position.Artikel.Bezeichnung, plan.Position.ArbeitsplanSchweißenBearbeiten));
        }

        [Fact]
        public void PrintedNoteAndSupplierInquiriesKeepTheirPrintDate()
        {
            var schein = Insert(new Warenbegleitschein { Menge = 1, Datum = Day });
            var artikel = Insert(new Artikel { Bezeichnung = "Kern P9", ErstelltAm = Day });
            var angebot = Insert(new Angebot { Type = AngebotAuftragType.Angebot, ErstelltAm = Day });
            var lieferant = Insert(new Lieferant { Name = "Gießerei P9" });
            Lieferantenanfrage Anfrage(int position) => Insert(new Lieferantenanfrage { AngebotAuftragPositionsID = Insert(new AngebotAuftragPosition { AngebotID = angebot.ID, Position = position, ArtikelID = artikel.ID }).ID, LieferantID = lieferant.ID, AnfrageDatum = Day });
            var gedruckt = Anfrage(1);
            var offen = Anfrage(2);
            // No fractional seconds, so the exact comparison doesn't depend on the column's
            // precision.
            var now = new DateTime(2024, 5, 7, 8, 9, 10);

            // Only the given IDs get the date.
            PrintFormHelper.StorePrintDate<Warenbegleitschein>(nameof(Warenbegleitschein.DatumLetzterDruck), now, new[] { schein.ID });
            PrintFormHelper.StorePrintDate<Lieferantenanfrage>(nameof(Lieferantenanfrage.LastPrintDate), now, new[] { gedruckt.ID });

            Assert.Equal(now, MappableObjectID.SelectAndMapSingle<Warenbegleitschein>(schein.ID).DatumLetzterDruck);
            var positions = LieferantenAnfragePrintInfo.Load(angebot, PositionsOf(angebot), new PrintFormSelectionData(PrintFormKey.Liferantenanfragen)).Single().Positions;
            // The printed inquiry is unchecked for printing; the unprinted one keeps a null date
            // and stays checked.
            Assert.Equal(new[] { (gedruckt.ID, (DateTime?)now, false), (offen.ID, null, true) }, positions.Select(p => (p.LieferantenanfrageID, p.DateOfLastPrint, p.IncludeInPrint)));
        }
    }
}
