using System.Linq;
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;
using Xunit;

namespace WWS.Tests.Objects
{
    /// <summary>
    /// Prices, trade calculation and totals on small positions; the expected values are worked out
    /// by hand in the comments.
    /// </summary>
    public class CalculationTests
    {
        /// <summary>
        /// The short codes order the VAT entries in the GesamtKosten test, which expects "A" before
        /// "B".
        /// </summary>
        private static readonly MwStSatz Mwst19 = new MwStSatz { Kuerzel = "A", Satz = 19 };
        private static readonly MwStSatz Mwst7 = new MwStSatz { Kuerzel = "B", Satz = 7 };

        /// <summary>
        /// Builds an unsaved position whose calculation holds only quantity, unit price and rate;
        /// every other price is derived from these three.
        /// </summary>
        private static AngebotAuftragPosition Position(int menge, decimal preis, MwStSatz mwst)
        {
            var position = new AngebotAuftragPosition();
            position.Kalkulation.Menge = menge;
            position.Kalkulation.PriceValue = preis;
            position.Kalkulation.MwSt = mwst;
            return position;
        }

        [Fact]
        public void NetPricePerUnitGivesGrossAndTotals()
        {
            // 4 x 10.00 net at 19 %: 11.90 gross per unit, 40.00 / 47.60 total; extra costs 5.00 net
            // give 45.00 net, 53.55 gross and 8.55 VAT.
            var k = Position(4, 10m, Mwst19).Kalkulation;
            k.Zusatzkosten1Value = 5m;

            Assert.Equal(10m, k.RetailPricePerUnitNetto.Value.Value);
            Assert.Equal(11.9m, k.RetailPricePerUnitBrutto.Value.Value);
            Assert.Equal(40m, k.RetailPriceTotalNetto.Value.Value);
            Assert.Equal(47.6m, k.RetailPriceTotalBrutto.Value.Value);
            Assert.Equal(45m, k.FinalPriceTotalNetto.Value.Value);
            Assert.Equal(53.55m, k.FinalPriceTotalBrutto.Value.Value);
            Assert.Equal(8.55m, k.FinalPriceVat.Value.Value);
        }

        [Fact]
        public void GrossTotalAndPackagesAreConverted()
        {
            // 119.00 gross in total for 2 units: 100.00 net total, 50.00 net and 59.50 gross per unit.
            var k = Position(2, 119m, Mwst19).Kalkulation;
            // The price is now read as the gross total of all units: 119 / 1.19 = 100 net, shared
            // by 2 units.
            k.RetailPriceValueTypeIsTotalBrutto = true;
            Assert.Equal(100m, k.RetailPriceTotalNetto.Value.Value);
            Assert.Equal(50m, k.RetailPricePerUnitNetto.Value.Value);
            Assert.Equal(59.5m, k.RetailPricePerUnitBrutto.Value.Value);

            // 10.00 per package of 3 parts, 6 parts: 20.00.
            k = Position(6, 10m, null).Kalkulation;
            // 6 parts are 2 packages of 3, so 2 x 10 = 20. Without a VAT rate, gross equals net.
            k.PartsPerPackage = 3;
            Assert.Equal(20m, k.RetailPriceTotalNetto.Value.Value);
            Assert.Equal(20m, k.RetailPriceTotalBrutto.Value.Value);
        }

        [Fact]
        public void TradeCalculationAddsMarkupsSkontoAndVat()
        {
            // Material 20.00 + 10 % = 22.00, wage 40.00/h x 0.5 h + 50 % = 30.00: 52.00 per unit,
            // 520.00 for 10 units. Skonto 20 %: 520 / 0.8 = 650.00 (65.00 per unit); with 19 % VAT
            // 618.80 and 773.50.
            var k = Position(10, 0m, Mwst19).Kalkulation;
            k.CalcRowMaterial.Value = 20m;
            k.CalcRowMaterial.Zuschlag = 10;
            k.CalcRowLohnkosten.Value = 40m;
            k.CalcRowLohnkosten.Arbeitsstunden = 0.5;
            k.CalcRowLohnkosten.Zuschlag = 50;
            // Skonto grosses the result up by dividing by (1 - 20 %), so taking the discount later
            // still leaves the calculated 520.
            k.Skonto = 20;

            Assert.Equal(52m, k.CalcResultPerUnit.Value.Value);
            Assert.Equal(520m, k.CalcResultTotal.Value.Value);
            Assert.Equal(650m, k.CalcResultTotalWithSkonto.Value.Value);
            Assert.Equal(65m, k.CalcResultPerUnitWithSkonto.Value.Value);
            Assert.Equal(618.8m, k.CalcResultTotalWithVat.Value.Value);
            Assert.Equal(773.5m, k.CalcResultTotalWithSkontoAndVat.Value.Value);

            // Taking the result over makes it the net unit price; a row change then updates it.
            k.CalcAutomaticPriceTakeover = true;
            Assert.Equal(520m, k.FinalPriceTotalNetto.Value.Value);
            k.CalcRowMaterial.Value = 30m;
            // Material 30 + 10 % = 33, plus the unchanged wage of 30, gives 63. For 10 units the
            // final price follows to 630 net without being set again.
            Assert.Equal(63m, k.CalcResultPerUnit.Value.Value);
            Assert.Equal(630m, k.FinalPriceTotalNetto.Value.Value);
        }

        [Fact]
        public void TradeCalculationRowsCountPackagesAndMissingHours()
        {
            // 20.00 per package of 2 parts, 10 parts: 100.00; a wage row without hours costs nothing.
            var k = Position(10, 0m, null).Kalkulation;
            k.CalcRowMaterial.Value = 20m;
            k.CalcRowMaterial.PartsPerPackage = 2;
            k.CalcRowLohnkosten.Value = 40m;

            Assert.Equal(100m, k.CalcRowMaterial.BerechneteKostenTotal.Value.Value);
            // Missing hours leave the row's cost null rather than zero, so the total counts only
            // the material.
            Assert.Null(k.CalcRowLohnkosten.BerechneteKostenMitZuschlagProTeil);
            Assert.Equal(100m, k.CalcResultTotal.Value.Value);
        }

        [Fact]
        public void CopiedCalculationKeepsRowsApart()
        {
            var source = Position(2, 5m, Mwst7);
            source.Kalkulation.CalcRowMaterial.Value = 3m;
            var target = new AngebotAuftragPosition();
            // The target gets rows of its own. Changing the source afterwards must leave the
            // target at 3 x 2 units = 6, and at 2 x 5 = 10 net.
            source.CopyKalkulationTo(target);
            source.Kalkulation.CalcRowMaterial.Value = 4m;

            Assert.Equal(3m, target.Kalkulation.CalcRowMaterial.Value.Value.Value);
            Assert.Equal(6m, target.Kalkulation.CalcResultTotal.Value.Value);
            Assert.Equal(10m, target.Kalkulation.RetailPriceTotalNetto.Value.Value);
        }

        [Fact]
        public void GesamtKostenSumsVatPerRateAndExtraCosts()
        {
            // 2 x 50.00 at 19 % = 100.00 / 119.00; 200.00 at 7 % plus 10.00 extra = 210.00 / 224.70;
            // 100.00 at 19 % = 100.00 / 119.00; 30.00 at 0 % plus 5.00 extra = 35.00 / 35.00, no rate
            // entry. VAT: 19 % -> 38.00, 7 % -> 14.70.
            var p2 = Position(1, 200m, Mwst7);
            p2.Kalkulation.Zusatzkosten1Value = 10m;
            p2.Kalkulation.Zusatzkosten1Text = "Fracht";
            var p4 = Position(1, 30m, new MwStSatz { Kuerzel = "C", Satz = 0 });
            p4.Kalkulation.Zusatzkosten1Value = 5m;
            p4.Kalkulation.Zusatzkosten1Text = "Verpackung";
            // p4 at a 0 % rate adds to net and gross but gets no VAT entry. Only the 19 % and 7 %
            // rates appear, in the order A, B.
            var kosten = new GesamtKosten(new IHaveCalculation[] { Position(2, 50m, Mwst19), p2, Position(1, 100m, Mwst19), p4 });

            Assert.Equal(445m, kosten.Netto.Value);
            Assert.Equal(497.7m, kosten.Brutto.Value);
            Assert.Equal(new[] { "A", "B" }, kosten.MwSts.Select(m => m.Kuerzel));
            Assert.Equal(38m, kosten.MwSts.Single(m => m.Kuerzel == "A").TotalAmount.Value);
            Assert.Equal(14.7m, kosten.MwSts.Single(m => m.Kuerzel == "B").TotalAmount.Value);
            // Extra costs carry their position's rate: 10 freight at 7 % is 10.70 gross, and
            // packaging at 0 % stays 5.
            Assert.Equal(new[] { ("Fracht", 10.7m), ("Verpackung", 5m) }, kosten.Zusatzkosten.Select(z => (z.Text, z.Brutto.Value.Value)));
        }

        [Fact]
        public void MoneyConvertsAndAddsSkonto()
        {
            Money netto = 100;
            Assert.Equal(119m, netto.NettoToBrutto(19).Value);
            Assert.Equal(100m, ((Money)119m).BruttoToNetto(19).Value);
            // AddSkonto divides rather than adding 2 %: 98 / 0.98 = 100.
            Assert.Equal(100m, ((Money)98m).AddSkonto(2).Value);
            // Text converts to a nullable Money through ChangeType.
            Assert.Equal((Money)25m, (Money)"25".ChangeType<Money?>());
        }
    }
}
