using System.Collections.Generic;
using System.Linq;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.WELDELIO.WWS.Resources.Controls;
using Xunit;

namespace WWS.Tests.Printing
{
    /// <summary>
    /// The print objects built from part 001 records, and the non-WPF logic of the shared
    /// controls; expected values are worked out by hand in the comments.
    /// </summary>
    public class PrintObjectTests
    {
        private static PrintAngebotAuftragPosition Position(int menge, decimal preis, string kuerzel, double satz)
        {
            var position = new PrintAngebotAuftragPosition();
            position.Kalkulation.Menge = menge;
            position.Kalkulation.PriceValue = preis;
            position.Kalkulation.MwSt = new MwStSatz { Kuerzel = kuerzel, Satz = satz };
            return position;
        }

        private sealed class FixedSelection : PrintTextBausteinCommandsBase
        {
            public Textbaustein Next { get; set; }

            protected override Textbaustein SelectBaustein() => Next;
        }

        [Fact]
        public void TotalsRowSumsThePositions()
        {
            // 4 x 10.00 at 19 % = 40.00 / 47.60 and 2 x 5.00 at 7 % = 10.00 / 10.70: 50.00 net,
            // 58.30 gross, VAT 7.60 (A) and 0.70 (B).
            var positions = new List<PrintAngebotAuftragPosition> { Position(4, 10m, "A", 19), Position(2, 5m, "B", 7) };

            var total = positions.ToTotalCoastItem();

            Assert.True(total.IsTotalCostItem);
            Assert.DoesNotContain(positions, p => p.IsTotalCostItem);
            Assert.Equal(50m, total.GesamtKosten.Netto.Value);
            Assert.Equal(58.3m, total.GesamtKosten.Brutto.Value);
            Assert.Equal(new[] { 7.6m, 0.7m }, total.GesamtKosten.MwSts.Select(m => m.TotalAmount.Value));
            // An empty list still gives a totals row, of zero.
            Assert.Equal(0m, new List<PrintAngebotAuftragPosition>().ToTotalCoastItem().GesamtKosten.Netto.Value);
        }

        [Fact]
        public void TextBlocksAreAddedAndRemoved()
        {
            // Without Versandart the offer's delivery line is left out: four default blocks.
            var block = new PrintAngebot().TextBausteinBlock;
            Assert.Equal(4, block.Bausteine.Count);

            var commands = new FixedSelection();
            Assert.False(commands.AddBausteinCommand.CanExecute(null));
            block.SteuerungsCommands = commands;

            var extra = new Textbaustein { Bezeichnung = "Lieferzeit", Text = "2 Wochen" };
            commands.Next = extra;
            commands.AddBausteinCommand.Execute(null);
            Assert.Same(extra, block.Bausteine.Last());

            // Nothing chosen adds nothing; removing needs the block to remove.
            commands.Next = null;
            commands.AddBausteinCommand.Execute(null);
            Assert.Equal(5, block.Bausteine.Count);
            Assert.False(commands.RemoveBausteinCommand.CanExecute(null));
            commands.RemoveBausteinCommand.Execute(extra);
            Assert.Equal(4, block.Bausteine.Count);
            Assert.DoesNotContain(extra, block.Bausteine);
        }

        [Fact]
        public void IncludeInPrintFollowsSelectionAndPrintDate()
        {
            var printed = new PrintLieferantenanfragePosition { DateOfLastPrint = new System.DateTime(2024, 5, 1) };
            var positions = new List<PrintLieferantenanfragePosition> { printed, new PrintLieferantenanfragePosition() };

            positions.SetIncludeInPrint(true);
            Assert.All(positions, p => Assert.True(p.IncludeInPrint));

            // The choice of the print dialog: only what was not printed yet.
            foreach (var p in positions)
                p.IncludeInPrint = !p.WasPrinted;
            Assert.Equal(new[] { false, true }, positions.Select(p => p.IncludeInPrint));

            // The quantity is that of the inquiry, else of the offer, else of the calculation.
            var position = new PrintLieferantenanfragePosition { MengeKalkulation = 3 };
            Assert.Equal(3, position.Menge);
            position.AnfrageMengeAngebot = 5;
            Assert.Equal(5, position.Menge);
            position.AnfrageMengeLiferantenanfrage = 7;
            Assert.Equal(7, position.Menge);
        }

        [Fact]
        public void PositionNumbersFollowTheirParents()
        {
            var parent = new AngebotAuftragPosition { Position = 3 };
            Assert.Equal("3.2", PositionFormatter.Format(2, parent));
            Assert.Equal("3", PositionFormatter.Format(3, null));
        }

        [Fact]
        public void EditResultsKeepOnlySucceededItems()
        {
            // A confirmed dialog without changes has nothing to write.
            Assert.False(new ItemEditResult(true, false, ResultFlags.EditNext).HasSucceeded);
            Assert.True(new ItemEditResult(true, true, ResultFlags.WriteChanges).HasSucceeded);
            ItemEditResult cancelled = (bool?)null;
            Assert.False(cancelled.HasSucceeded);

            ItemEditResultWithItemCollection<Land> none = (Land)null;
            Assert.Null(none);
            ItemEditResultWithItemCollection<Land> one = new Land();
            one.Add(new ItemEditResult<Land>(new Land(), false));
            Assert.Single(one.GetSucceeded());
        }
    }
}
