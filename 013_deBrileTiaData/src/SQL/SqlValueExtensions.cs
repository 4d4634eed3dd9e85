using System;
using System.Globalization;

namespace de.BrileTia.Data.SQL
{
	[Flags]
	public enum StringEscapeOptions
	{
		None = 0,

		/// <summary>
		/// Every value, numbers too, is written as a quoted string.
		/// </summary>
		Force = 1 << 0,

		/// <summary>
		/// A quote is escaped by doubling it ('') instead of with a backslash.
		/// </summary>
		UseDoubleSigs = 1 << 1
	}

	/// <summary>
	/// Literals for SQL that is written as text; builders take their values as parameters instead.
	/// </summary>
	public static class SqlValueExtensions
	{
		/// <summary>
		/// The value as a MySQL literal: NULL, a number, or a quoted and escaped string. Dates are
		/// written as 'yyyy-MM-dd HH:mm:ss', booleans as 1/0 and enums as their number.
		/// </summary>
		public static string ToSQLValueString(this object value, StringEscapeOptions options = StringEscapeOptions.None)
		{
			string text;
			switch (value)
			{
				case null:
				case DBNull _:
					return "NULL";
				case string s:
					return Quote(s, options);
				case DateTime date:
					return Quote(date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), options);
				case bool b:
					text = b ? "1" : "0";
					break;
				case Enum e:
					text = Convert.ChangeType(e, Enum.GetUnderlyingType(e.GetType()), CultureInfo.InvariantCulture).ToString();
					break;
				case IFormattable number when value.GetType().IsPrimitive || value is decimal:
					text = number.ToString(null, CultureInfo.InvariantCulture);
					break;
				default:
					return Quote(Convert.ToString(value, CultureInfo.InvariantCulture), options);
			}

			return options.HasFlag(StringEscapeOptions.Force) ? Quote(text, options) : text;
		}

		private static string Quote(string text, StringEscapeOptions options)
		{
			text = text.Replace("\\", "\\\\").Replace("'", options.HasFlag(StringEscapeOptions.UseDoubleSigs) ? "''" : "\\'");
			return "'" + text + "'";
		}
	}
}
