/*
 * Holds one Zusatzkosten slot of one item as GesamtKosten records it: the source item plus the
 * slot's text, value, value type, Netto and Brutto. All values are set once in the constructor and
 * exposed through get-only properties, so nothing here changes or raises notifications afterwards.
 */
#define WWS
#define Landmaschinen

using System;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class GesamtkostenZusatzkosten : NotifyBase
    {
        public GesamtkostenZusatzkosten(IHaveCalculation item, string text, Money? value, EinzelpreisTyp valueType, Money? netto, Money? brutto)
        {
            Item = item;
            Text = text;
            Value = value;
            ValueType = valueType;
            Netto = netto;
            Brutto = brutto;
        }

        public Money? Brutto
        {
            get;
        }

        public IHaveCalculation Item
        {
            get;
        }

        public Money? Netto
        {
            get;
        }

        public string Text
        {
            get;
        }

        public Money? Value
        {
            get;
        }

        public EinzelpreisTyp ValueType
        {
            get;
        }
    }
}
