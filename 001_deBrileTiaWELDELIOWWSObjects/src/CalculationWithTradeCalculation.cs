/*
 * A trade calculation tied to a host object that also carries a unit-of-measure description.
 * Copying values from another calculation keeps that description in step.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class CalculationWithTradeCalculation : CalculationWithTradeCalculationBase
    {
        public CalculationWithTradeCalculation(IHaveCalculationWithTradeCalculation host) : base (host)
        {
        }
        
        private string _MengeneinheitBezeichnung;
        /// <summary>
        /// Mapped only in the ToObject direction, so this value is filled when the object is
        /// loaded.
        /// </summary>
        [Mappable ("MengeneinheitBezeichnung",  Direction = MapDirection.ToObject)]
        public string MengeneinheitBezeichnung
        {
            get => _MengeneinheitBezeichnung;
            set
            {
                _MengeneinheitBezeichnung = value;
                RaisePropertyChanged ("MengeneinheitBezeichnung");
            }
        }

        public override void CopyValuesFrom(Calculation source)
        {
            // The base class copies the shared values first.
            base.CopyValuesFrom(source);
            // The description is copied only when the source is the same subtype; otherwise the
            // current description stays.
            if (source is CalculationWithTradeCalculation cwtcSource)
            {
                this.MengeneinheitBezeichnung = cwtcSource.MengeneinheitBezeichnung;
            }
        }
    }
}
