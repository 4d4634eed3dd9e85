/*
 * Adds a lazily created calculation to an article position. Whenever a calculation key is present,
 * the calculation is loaded along with the position from the same column source.
 */
using System;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [System.Diagnostics.DebuggerDisplay("ID={ID}; ArtikelID={ArtikelID}; SortIndex={SortIndex}; KalkulationID={KalkulationID}")]
    public abstract class ArtikelPositionKalkulationBase : ArtikelPositionBase, IHaveCalculationWithTradeCalculation		
    {
        private CalculationWithTradeCalculation _Kalkulation;
        private System.Nullable<long> _KalkulationID;		
        /// <summary>
        /// Created on first read with this position as owner. The handler is attached once and
        /// re-raises each calculation change under the same property name on the position.
        /// </summary>
        public CalculationWithTradeCalculation Kalkulation
        {
            get
            {
                if (_Kalkulation == null)
                {
                    _Kalkulation = new CalculationWithTradeCalculation(this);
                    _Kalkulation.PropertyChanged += (s, e) => RaisePropertyChanged(e.PropertyName);
                }
                return _Kalkulation;
            }
        }
        [MappableAttribute("Kalkulation")]			
        [RelationAttribute(typeof(CalculationWithTradeCalculation), "ID")]			
        public System.Nullable<long> KalkulationID
        {
            get
            {
                return _KalkulationID;
            }
            set
            {
                _KalkulationID = value;
                RaisePropertyChanged("KalkulationID");
            }
        }		
        /// <summary>
        /// Explicit interface member that returns the same cached object as Kalkulation.
        /// </summary>
        Calculation IHaveCalculation.Kalkulation
        {
            get { return this.Kalkulation; }
        }
        /// <summary>
        /// The base is mapped first, so KalkulationID is already loaded when the check runs; with a
        /// null key the calculation is neither mapped nor created here.
        /// </summary>
        public override void Map(ColumnValueSource source, MapConversionFlags flags)
        {
            base.Map(source, flags);
            if (this.KalkulationID != null)
            {
                this.Kalkulation.Map(source, flags);
            }
        }
    }
}
