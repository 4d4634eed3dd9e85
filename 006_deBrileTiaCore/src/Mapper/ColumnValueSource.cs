using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace de.BrileTia.Core.Mapper
{
	/// <summary>
	/// The column values of one row, by column name (case-insensitive), that a mapped object reads in
	/// <see cref="IMappable.Map(ColumnValueSource)"/>.
	/// </summary>
	public class ColumnValueSource
	{
		private readonly Dictionary<string, object> values;

		public ColumnValueSource(IDictionary<string, object> values)
		{
			this.values = new Dictionary<string, object>(values, StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The current row of a reader; of columns with the same name the first counts.
		/// </summary>
		public ColumnValueSource(IDataRecord record)
		{
			this.values = new Dictionary<string, object>(record.FieldCount, StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < record.FieldCount; i++)
			{
				if (!this.values.ContainsKey(record.GetName(i)))
				{
					this.values.Add(record.GetName(i), record.GetValue(i));
				}
			}
		}

		public IEnumerable<string> Columns => this.values.Keys;

		public object this[string column] => this.values[column];

		public bool ContainsKey(string column) => this.values.ContainsKey(column);

		public bool TryGet(string column, out object value) => this.values.TryGetValue(column, out value);

		public static implicit operator ColumnValueSource(Dictionary<string, object> values) => new ColumnValueSource(values);

		public static implicit operator ColumnValueSource(DbDataReader reader) => new ColumnValueSource(reader);
	}
}
