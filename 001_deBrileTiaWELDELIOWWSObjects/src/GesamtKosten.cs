/*
 * Totals a set of calculated items in a single pass of the constructor. Netto and Brutto prices
 * are summed, each item's Brutto-minus-Netto difference is grouped by its MwSt Kuerzel, and each
 * positive Zusatzkosten slot is recorded as its own entry. The results are computed only once and
 * stored in get-only properties, so later changes to an item's Kalkulation are not reflected.
 */
#define WWS
#define Landmaschinen

using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using de.BrileTia.Core.UI;
using de.BrileTia.Core;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class GesamtKosten : NotifyBase
    {
        /// <summary>
        /// A null items argument throws ArgumentNullException, and an empty sequence leaves both
        /// totals at default(Money) with empty lists.
        /// </summary>
        public GesamtKosten(IEnumerable<IHaveCalculation> items)
        {
            if (items == null)
                throw new ArgumentNullException(nameof(items));

            var mwSts = new List<GesamtkostenMwSt>();
            var zusatzKosten = new List<GesamtkostenZusatzkosten>();

            Money total = default;
            Money totalmwst = default;

            foreach (var item in items)
            {
                // A missing FinalPriceTotalNetto or FinalPriceTotalBrutto counts as 0 here, yet
                // the item still goes through the MwSt and Zusatzkosten checks.
                total += item.Kalkulation.FinalPriceTotalNetto ?? 0;
                totalmwst += item.Kalkulation.FinalPriceTotalBrutto ?? 0;

                var mwstValue = item.Kalkulation.FinalPriceTotalBrutto - item.Kalkulation.FinalPriceTotalNetto;
                // Zero or negative VAT, or a missing price, adds no rate entry; only the VAT step is
                // skipped, the extra costs below are still listed.
                if (item.Kalkulation.MwSt != null && mwstValue != null && mwstValue.Value > 0)
                {
                    // The first item with a new Kuerzel creates the entry and copies its MwSt data
                    // through UpdateProperties; later items only add to TotalAmount. For example,
                    // two items with the same Kuerzel at 100/119 and 50/59.50 give one entry with
                    // TotalAmount 19 + 9.50 = 28.50, Netto 150 and Brutto 178.50.
                    var gkosten = mwSts.FindItem(i => i.Kuerzel == item.Kalkulation.MwSt.Kuerzel);

                    if (gkosten == null)
                    {
                        gkosten = new GesamtkostenMwSt();
                        gkosten.UpdateProperties(item.Kalkulation.MwSt);
                        mwSts.Add(gkosten);
                    }

                    gkosten.TotalAmount += mwstValue.Value;
                }

                // Each of the two slots is checked on its own, so one item adds zero, one or two
                // entries, and unlike the MwSt entries they are never merged across items.
                if (item.Kalkulation.Zusatzkosten1Value != null && item.Kalkulation.Zusatzkosten1Value > 0)
                {
                    zusatzKosten.Add(new GesamtkostenZusatzkosten(item, item.Kalkulation.Zusatzkosten1Text, item.Kalkulation.Zusatzkosten1Value, item.Kalkulation.Zusatzkosten1ValueType, item.Kalkulation.Zusatzkosten1Netto, item.Kalkulation.Zusatzkosten1Brutto));
                }

                if (item.Kalkulation.Zusatzkosten2Value != null && item.Kalkulation.Zusatzkosten2Value > 0)
                {
                    zusatzKosten.Add(new GesamtkostenZusatzkosten(item, item.Kalkulation.Zusatzkosten2Text, item.Kalkulation.Zusatzkosten2Value, item.Kalkulation.Zusatzkosten2ValueType, item.Kalkulation.Zusatzkosten2Netto, item.Kalkulation.Zusatzkosten2Brutto));
                }
            }

            Netto = total;
            Brutto = totalmwst;
            // MwSts is exposed read-only, while Zusatzkosten hands out the list itself.
            MwSts = mwSts.AsReadOnly();
            Zusatzkosten = zusatzKosten;
        }

        public Money Brutto
        {
            get;
        }

        public ReadOnlyCollection<GesamtkostenMwSt> MwSts
        {
            get;
        }

        public Money Netto
        {
            get;
        }

        public List<GesamtkostenZusatzkosten> Zusatzkosten
        {
            get;
        }
    }
}
