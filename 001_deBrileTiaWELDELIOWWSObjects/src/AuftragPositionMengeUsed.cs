/*
 * Extends a quote or order line with a stock figure, an already-used quantity and a quantity to
 * take, and derives MengeFree from them. Bestand and MengeBenutzt come only from query results.
 * The constructor listens to the Kalkulation object inherited from the base class. When its Menge
 * changes, TakeFromMenge and MengeFree are re-announced. The setters of Bestand and MengeBenutzt
 * also announce MengeFree, so a bound view refreshes MengeFree whichever input changes.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class AuftragPositionMengeUsed : AngebotAuftragPosition
    {
        public AuftragPositionMengeUsed()
            : base()
        {
            // Without this handler, a view bound to MengeFree would not refresh when only the
            // calculation's quantity changes.
            this.Kalkulation.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Kalkulation_PropertyChanged);
        }

        private void Kalkulation_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "Menge")
            {
                this.RaisePropertyChanged("TakeFromMenge");
                this.RaisePropertyChanged("MengeFree");
            }
        }

        private int? _Bestand;
        /// <summary>
        /// ToObject: read from the query result but never written back to the table.
        /// </summary>
        [Mappable("Bestand", Direction = MapDirection.ToObject)]
        public virtual int? Bestand
        {
            get
            {
                return _Bestand;
            }
            set
            {
                // A null value is stored as 0, so after any set the getter returns 0 rather than
                // null.
                _Bestand = value.GetValueOrDefault();
                this.RaisePropertyChanged("Bestand");
                this.RaisePropertyChanged("MengeFree");
            }
        }

        private int _MengeBenutzt;
        /// <summary>
        /// Unlike Bestand, the backing field is a plain int, so the getter never yields null even
        /// before any set.
        /// </summary>
        [Mappable("MengeBenutzt", Direction = MapDirection.ToObject)]
        public virtual int? MengeBenutzt
        {
            get
            {
                return _MengeBenutzt;
            }
            set
            {
                _MengeBenutzt = value.GetValueOrDefault();
                this.RaisePropertyChanged("MengeBenutzt");
                this.RaisePropertyChanged("MengeFree");
            }
        }

        public virtual int MengeFree
        {
            get
            {
                // Derived on every read and never stored, for example Menge 10 and MengeBenutzt 3
                // give 7. The result goes negative when more is used than ordered. Value cannot
                // throw here because the backing field is non-nullable.
                return this.Kalkulation.Menge - this.MengeBenutzt.Value;
            }
        }

        private int _TakeFromMenge;
        public virtual int TakeFromMenge
        {
            get
            {
                return this._TakeFromMenge;
            }
            set
            {
                // The value is stored exactly as given; no range against MengeFree is applied in
                // this setter.
                this._TakeFromMenge = value;
                this.RaisePropertyChanged("TakeFromMenge");
            }
        }
    }
}
