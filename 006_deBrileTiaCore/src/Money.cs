using System;
using System.ComponentModel;
using System.Globalization;

namespace de.BrileTia.Core
{
	/// <summary>
	/// An amount of money, held as a decimal without rounding. Percentages (VAT rate, Skonto) are
	/// given in percent, e.g. 19 for 19 %.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(MoneyConverter))]
	public struct Money : IComparable, IComparable<Money>, IEquatable<Money>, IFormattable
	{
		public Money(decimal value)
		{
			this.Value = value;
		}

		public decimal Value { get; }

		#region Operators

		public static implicit operator Money(decimal value) => new Money(value);

		public static explicit operator decimal(Money value) => value.Value;

		public static Money operator +(Money left, Money right) => new Money(left.Value + right.Value);

		public static Money operator -(Money left, Money right) => new Money(left.Value - right.Value);

		public static Money operator -(Money value) => new Money(-value.Value);

		public static Money operator *(Money left, int right) => new Money(left.Value * right);

		public static Money operator *(Money left, decimal right) => new Money(left.Value * right);

		public static Money operator *(Money left, double right) => new Money(left.Value * (decimal)right);

		public static Money operator /(Money left, int right) => new Money(left.Value / right);

		public static Money operator /(Money left, decimal right) => new Money(left.Value / right);

		public static Money operator /(Money left, double right) => new Money(left.Value / (decimal)right);

		public static bool operator ==(Money left, Money right) => left.Value == right.Value;

		public static bool operator !=(Money left, Money right) => left.Value != right.Value;

		public static bool operator <(Money left, Money right) => left.Value < right.Value;

		public static bool operator >(Money left, Money right) => left.Value > right.Value;

		public static bool operator <=(Money left, Money right) => left.Value <= right.Value;

		public static bool operator >=(Money left, Money right) => left.Value >= right.Value;

		#endregion

		#region Methods

		/// <summary>
		/// Adds VAT: 100 with 19 gives 119.
		/// </summary>
		public Money NettoToBrutto(double satz) => this * (1 + (decimal)satz / 100);

		/// <summary>
		/// Takes VAT off: 119 with 19 gives 100.
		/// </summary>
		public Money BruttoToNetto(double satz) => this / (1 + (decimal)satz / 100);

		/// <summary>
		/// Raises the amount so that it is left after the customer deducts the Skonto: 98 with 2
		/// gives 100 (98 / (1 - 0.02)).
		/// </summary>
		public Money AddSkonto(double skonto) => this / (1 - (decimal)skonto / 100);

		public int CompareTo(Money other) => this.Value.CompareTo(other.Value);

		public int CompareTo(object obj) => obj is Money other ? this.CompareTo(other) : 1;

		public bool Equals(Money other) => this.Value == other.Value;

		public override bool Equals(object obj) => obj is Money other && this.Equals(other);

		public override int GetHashCode() => this.Value.GetHashCode();

		public string ToString(string format, IFormatProvider formatProvider) => this.Value.ToString(format, formatProvider);

		public string ToString(string format) => this.Value.ToString(format, CultureInfo.CurrentCulture);

		/// <summary>
		/// Two decimals in the current culture, e.g. "12,50".
		/// </summary>
		public override string ToString() => this.ToString("N2");

		#endregion
	}

	/// <summary>
	/// Converts an amount to and from its text, so an entered amount can be bound to a Money.
	/// </summary>
	public class MoneyConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string text)
			{
				return new Money(decimal.Parse(text, NumberStyles.Number, culture ?? CultureInfo.CurrentCulture));
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
