using System;
using System.Collections.Generic;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// The wage row: its value is the cost of one working hour, and the costs with markup count
    /// the working hours per part.
    /// </summary>
    public class TradeCalculationWageRow : TradeCalculationRow
    {
        private double? _Arbeitsstunden;

        public TradeCalculationWageRow(string name, Action invalidate, CalculationWithTradeCalculationBase calculation) : base(name, invalidate, calculation)
        {
        }

        /// <summary>
        /// Working hours per part; without hours the row has no cost.
        /// </summary>
        public double? Arbeitsstunden
        {
            get => _Arbeitsstunden;
            set
            {
                _Arbeitsstunden = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Example: 40.00 per hour, 0.5 hours and 50 % markup give 30.00 per part.
        /// </summary>
        public override Money? BerechneteKostenMitZuschlagProTeil => Arbeitsstunden.HasValue ? base.BerechneteKostenMitZuschlagProTeil * (decimal)Arbeitsstunden.Value : null;

        public new TradeCalculationWageRow Clone(Action invalidate)
        {
            var result = new TradeCalculationWageRow(Name, invalidate, CalculationOf(invalidate)) { _Arbeitsstunden = _Arbeitsstunden };
            CopyTo(result);
            return result;
        }

        public override void Map(ColumnValueSource source, MapConversionFlags flags)
        {
            if (source.TryGet(Name + nameof(Arbeitsstunden), out object value))
                _Arbeitsstunden = value.ChangeType<double?>();
            base.Map(source, flags);
        }

        public override void AddValues(Dictionary<string, object> values)
        {
            base.AddValues(values);
            values[Name + nameof(Arbeitsstunden)] = Arbeitsstunden;
        }
    }
}
