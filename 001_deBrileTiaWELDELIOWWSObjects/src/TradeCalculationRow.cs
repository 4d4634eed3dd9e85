using System;
using System.Collections.Generic;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// One cost row of a trade calculation (material, third-party services, ...): a purchase value
    /// per package and a markup in percent. The row is stored in the columns of its calculation,
    /// each named with the row's name in front, e.g. MaterialValue and MaterialZuschlag.
    /// </summary>
    public class TradeCalculationRow : NotifyBase
    {
        private readonly Action _Invalidate;
        private int _PartsPerPackage = 1;
        private string _Text;
        private Money? _Value;
        private double _Zuschlag;

        /// <param name="name">Prefix of the row's columns.</param>
        /// <param name="invalidate">Called after every change, so the calculation sums are rebuilt.</param>
        /// <param name="calculation">Gives the quantity for the totals.</param>
        public TradeCalculationRow(string name, Action invalidate, CalculationWithTradeCalculationBase calculation)
        {
            Name = name;
            _Invalidate = invalidate;
            Calculation = calculation;
        }

        public CalculationWithTradeCalculationBase Calculation { get; }

        public string Name { get; }

        /// <summary>
        /// Purchase value of one package of PartsPerPackage parts; null means the row has no cost.
        /// </summary>
        public Money? Value
        {
            get => _Value;
            set
            {
                _Value = value;
                OnChanged();
            }
        }

        public string Text
        {
            get => _Text;
            set
            {
                _Text = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Markup in percent, e.g. 16 for 16 %.
        /// </summary>
        public double Zuschlag
        {
            get => _Zuschlag;
            set
            {
                _Zuschlag = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Parts that the value buys; never below 1. The calculation takes the material row's
        /// package size for its price.
        /// </summary>
        public int PartsPerPackage
        {
            get => _PartsPerPackage < 1 ? 1 : _PartsPerPackage;
            set
            {
                _PartsPerPackage = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Cost of one price unit: like the price of a calculation, the value is that of one
        /// package of PartsPerPackage parts.
        /// </summary>
        public Money? BerechneteKostenProTeil => Value;

        /// <summary>
        /// Example: 20.00 per package of 2 parts, quantity 10 gives 100.00.
        /// </summary>
        public Money? BerechneteKostenTotal => BerechneteKostenProTeil * Menge / PartsPerPackage;

        /// <summary>
        /// Example: 10.00 with 16 % markup gives 11.60.
        /// </summary>
        public virtual Money? BerechneteKostenMitZuschlagProTeil => BerechneteKostenProTeil * (1 + (decimal)Zuschlag / 100);

        public Money? BerechneteKostenMitZuschlagTotal => BerechneteKostenMitZuschlagProTeil * Menge / PartsPerPackage;

        protected int Menge => Calculation?.Menge ?? 1;

        /// <summary>
        /// A copy that reports its changes to another calculation; when the callback is a method
        /// of that calculation, the copy takes its quantity from there.
        /// </summary>
        public TradeCalculationRow Clone(Action invalidate)
        {
            var result = new TradeCalculationRow(Name, invalidate, CalculationOf(invalidate));
            CopyTo(result);
            return result;
        }

        public virtual void Map(ColumnValueSource source, MapConversionFlags flags)
        {
            if (source.TryGet(Name + nameof(Value), out object value))
                _Value = value.ChangeType<Money?>();
            if (source.TryGet(Name + nameof(Text), out value))
                _Text = value.ChangeType<string>();
            if (source.TryGet(Name + nameof(Zuschlag), out value))
                _Zuschlag = value.ChangeType<double>();
            if (source.TryGet(Name + nameof(PartsPerPackage), out value))
                _PartsPerPackage = value.ChangeType<int>();
            OnChanged();
        }

        /// <summary>
        /// The row's column values, added to those of its calculation.
        /// </summary>
        public virtual void AddValues(Dictionary<string, object> values)
        {
            values[Name + nameof(Value)] = Value;
            values[Name + nameof(Text)] = Text;
            values[Name + nameof(Zuschlag)] = Zuschlag;
            values[Name + nameof(PartsPerPackage)] = PartsPerPackage;
        }

        protected CalculationWithTradeCalculationBase CalculationOf(Action invalidate) => invalidate?.Target as CalculationWithTradeCalculationBase ?? Calculation;

        protected void CopyTo(TradeCalculationRow target)
        {
            target._Value = _Value;
            target._Text = _Text;
            target._Zuschlag = _Zuschlag;
            target._PartsPerPackage = _PartsPerPackage;
        }

        protected void OnChanged([System.Runtime.CompilerServices.CallerMemberName] string name = "")
        {
            RaisePropertyChanged(name);
            RaisePropertyChanged(nameof(BerechneteKostenProTeil));
            RaisePropertyChanged(nameof(BerechneteKostenTotal));
            RaisePropertyChanged(nameof(BerechneteKostenMitZuschlagProTeil));
            RaisePropertyChanged(nameof(BerechneteKostenMitZuschlagTotal));
            _Invalidate?.Invoke();
        }
    }
}
