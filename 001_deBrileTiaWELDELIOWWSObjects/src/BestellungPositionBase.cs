/*
 * Maps one row of the BestellungPosition table, a purchase order line linked to its order and
 * optionally to a quote or order line. A Calculation object travels with the row. GetValues merges
 * its columns into the row values, and Map fills it from the same source after the base mapping.
 * The Calculation is created on first access, and its change notifications are re-raised as this
 * line's own. SetValuesFromAuftragPosition fills a new line from a quote or order line, choosing
 * the unit price through a fallback chain.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Data;
using de.BrileTia.Core.Mapper;
using System;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [TableName("BestellungPosition")]
    public class BestellungPositionBase : ArtikelPositionBase, IHaveCalculation
    {
        public override Dictionary<string, object> GetValues(MapConversionFlags flags, bool includePrimaryKeys = false)
        {
            Dictionary<string, object> retVal = base.GetValues(flags, includePrimaryKeys);
            // The calculation's columns go into the same dictionary as the line's columns, so one
            // write stores both.
            retVal.AddRange(this.Kalkulation.GetValues(flags, includePrimaryKeys));
            return retVal;
        }

        public override void Map(ColumnValueSource source, MapConversionFlags flags)
        {
            base.Map(source, flags);
            // Runs after base.Map. The Kalkulation getter creates the object here if it does not
            // exist yet.
            this.Kalkulation.Map(source, flags);
        }

        private long? _AngebotAuftragPositionID;
        [Mappable("AngebotAuftragPosition")]
        public long? AngebotAuftragPositionID
        {
            get
            {
                return this._AngebotAuftragPositionID;
            }
            set
            {
                this._AngebotAuftragPositionID = value;
                this.RaisePropertyChanged("AngebotAuftragPositionID");
            }
        }

        private long _BestellungID;
        [Mappable("Bestellung")]
        [Relation(typeof(BestellungBase), "ID")]
        public long BestellungID
        {
            get
            {
                return this._BestellungID;
            }
            set
            {
                this._BestellungID = value;
                this.RaisePropertyChanged("BestellungID");
            }
        }

        private DateTime? _DatumAuftragsbestaetigung;
        [Mappable("AuftragsbestaetigungDatum")]
        public DateTime? DatumAuftragsbestaetigung
        {
            get
            {
                return this._DatumAuftragsbestaetigung;
            }
            set
            {
                this._DatumAuftragsbestaetigung = value;
                this.RaisePropertyChanged("DatumAuftragsbestaetigung");
            }
        }

        [Mappable("idBestellungPosition")]
        public override long ID
        {
            get
            {
                return base.ID;
            }
            set
            {
                base.ID = value;
            }
        }

        private Calculation _Kalkulation;
        public Calculation Kalkulation
        {
            get
            {
                // Lazy creation inside this branch means the forwarding handler is attached
                // exactly once per Calculation instance.
                if (_Kalkulation == null)
                {
                    _Kalkulation = new Calculation();
                    // Forwarded under the calculation's own property name, so listeners on the
                    // line also see changes such as Menge or PriceValue.
                    _Kalkulation.PropertyChanged += (s, e) => this.RaisePropertyChanged(e.PropertyName);
                }
                return _Kalkulation;
            }
        }

        /// <summary>
        /// Excluded from copying and mapping. Any get or set throws NotSupportedException, so code
        /// reading Lieferant through the base type fails on this object.
        /// </summary>
        [NoCopy]
        [Mappable(Direction = MapDirection.None)]
        public override long? Lieferant
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        private DateTime? _Lieferdatum;
        [Mappable("Lieferdatum")]
        public DateTime? Lieferdatum
        {
            get
            {
                return this._Lieferdatum;
            }
            set
            {
                this._Lieferdatum = value;
                this.RaisePropertyChanged("Lieferdatum");
            }
        }

        private int _MengeErhalten;
        [Mappable("MengeErhalten")]
        public int MengeErhalten
        {
            get
            {
                return this._MengeErhalten;
            }
            set
            {
                this._MengeErhalten = value;
                this.RaisePropertyChanged("MengeErhalten");
            }
        }

        /// <summary>
        /// Fills this line from a quote or order line, with its position number. The price is
        /// always stored as a net value.
        /// </summary>
        public virtual void SetValuesFromAuftragPosition(AngebotAuftragPositionBase pos, LieferantenanfrageBase lieferantenanfrage)
        {
            this.Position = pos.Position;
            this.ArtikelID = pos.ArtikelID;
            this.AngebotAuftragPositionID = pos.ID;
            this.GuetePruefung = pos.GuetePruefung;
            this.Freitext = pos.Freitext;
            // All calculation values are copied first. The assignments below then overwrite the
            // price and the two extra-cost entries, so this order has to be kept.
            this.Kalkulation.CopyValuesFrom(pos.Kalkulation);
            this.Kalkulation.PriceValueType = EinzelpreisTyp.Netto;
            // First non-null wins, in this order: the line's material cost per part, the enquiry's
            // material cost per part, the line's net retail price, the enquiry's net retail price.
            // For example, if the line has no material cost and no enquiry is passed, the line's
            // net retail price is used. lieferantenanfrage may be null, but pos and its
            // CalcRowMaterial are dereferenced directly and must not be.
            this.Kalkulation.PriceValue = pos.Kalkulation.CalcRowMaterial.BerechneteKostenProTeil
                ?? lieferantenanfrage?.Kalkulation?.CalcRowMaterial?.BerechneteKostenProTeil
                ?? pos.Kalkulation.RetailPricePerUnitNetto
                ?? lieferantenanfrage?.Kalkulation?.RetailPricePerUnitNetto;
            this.Kalkulation.Zusatzkosten1ValueType = EinzelpreisTyp.Netto;
            // Extra cost 1 takes the total and text of the first Sonstigekosten row, and extra
            // cost 2 those of the second. Both are marked as net.
            this.Kalkulation.Zusatzkosten1Value = pos.Kalkulation.CalcRowSonstigekosten.BerechneteKostenTotal;
            this.Kalkulation.Zusatzkosten1Text = pos.Kalkulation.CalcRowSonstigekosten.Text;
            this.Kalkulation.Zusatzkosten2ValueType = EinzelpreisTyp.Netto;
            this.Kalkulation.Zusatzkosten2Value = pos.Kalkulation.CalcRowSonstigekosten2.BerechneteKostenTotal;
            this.Kalkulation.Zusatzkosten2Text = pos.Kalkulation.CalcRowSonstigekosten2.Text;
        }
    }
}
