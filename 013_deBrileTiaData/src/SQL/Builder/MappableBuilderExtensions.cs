using System.Collections.Generic;
using System.Linq;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.Data.SQL.Builder
{
	/// <summary>
	/// The statements that store a mapped object in its table, keyed by its primary key values.
	/// </summary>
	public static class MappableBuilderExtensions
	{
		public static InsertIntoBuilder ToInsertBuilder(this IMappable item, bool includePrimaryKeys = false)
			=> Fill(new InsertIntoBuilder(), item, includePrimaryKeys);

		/// <summary>
		/// One statement that inserts all items, which are of one type.
		/// </summary>
		public static InsertIntoBuilder ToInsertBuilder<T>(this IEnumerable<T> items, bool includePrimaryKeys = false) where T : IMappable
		{
			// An empty sequence throws here. The first item gives the table and the fields for all
			// rows.
			var list = items.ToList();
			var builder = list[0].ToInsertBuilder(includePrimaryKeys);
			// Each item's values must come in the same field order as the first item's.
			builder.Values = list.Select(item => item.GetValues(includePrimaryKeys).Values.ToList()).ToList();
			return builder;
		}

		/// <summary>
		/// Inserts the object with its keys, or updates the row that has them.
		/// </summary>
		public static InsertIntoOnDuplicateKeyUpdateBuilder ToInsertIntoOnDuplicateKeyUpdateBuilder(this IMappable item)
		{
			// Keys are always inserted, since a duplicate key is what turns the insert into an
			// update.
			var builder = Fill(new InsertIntoOnDuplicateKeyUpdateBuilder(), item, true);
			builder.KeyFields.AddRange(item.GetPrimaryValues().Keys.Select(key => Field.Quoted(null, key)));
			return builder;
		}

		public static UpdateBuilder ToUpdateBuilder(this IMappable item, bool includePrimaryKeys = false)
		{
			var set = new KeyValuePairCollection();
			// Keys are left out of SET by default. The row is always found by its keys in the
			// WHERE.
			set.AddRange(item.GetValues(includePrimaryKeys).Select(value => new KeyValuePair(Field.Quoted(null, value.Key), value.Value)));
			return new UpdateBuilder { TableName = new TableName(item.GetTableName()), SetList = set, Where = WherePrimaryKeys(item) };
		}

		public static DeleteBuilder ToDeleteBuilder(this IMappable item)
			=> new DeleteBuilder { TableName = new TableName(item.GetTableName()), Where = WherePrimaryKeys(item) };

		private static T Fill<T>(T builder, IMappable item, bool includePrimaryKeys) where T : InsertIntoBuilder
		{
			var values = item.GetValues(includePrimaryKeys);
			builder.TableName = new TableName(item.GetTableName());
			builder.Fields = new FieldCollection(values.Keys.Select(key => (ISelectField)Field.Quoted(null, key)).ToArray());
			builder.Values = new[] { values.Values.ToList() };
			return builder;
		}

		private static AndWhere WherePrimaryKeys(IMappable item)
		{
			var keys = item.GetPrimaryValues();
			// Without keys no WHERE would be written, and the UPDATE or DELETE would apply to
			// every row.
			if (keys.Count == 0)
			{
				throw new System.InvalidOperationException(item.GetType().FullName + " has no primary key to find its row by");
			}

			return new AndWhere(keys.Select(key => (IWhereBuilder)new FieldValueComparer(Field.Quoted(null, key.Key), Operator.Equal, key.Value)).ToArray());
		}
	}
}
