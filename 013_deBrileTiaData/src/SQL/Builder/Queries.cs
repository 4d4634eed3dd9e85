using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace de.BrileTia.Data.SQL.Builder
{
	public abstract class QueryBuilderBase : IQueryBuilder
	{
		public abstract bool IsWritingQuery { get; }

		public QueryFormatting Formatting { get; set; } = new QueryFormatting();

		public SqlQuery Build()
		{
			var writer = new SqlWriter(null, this.Formatting);
			this.WriteQuery(writer);
			return new SqlQuery(writer.ToString(), writer.Parameters, this.IsWritingQuery);
		}

		public void Build(StringBuilder sb, QueryFormatting formatting, int indent) => this.WriteQuery(new SqlWriter(sb, formatting, indent));

		public abstract void WriteQuery(SqlWriter writer);

		/// <summary>
		/// The full statement text, built anew on each call.
		/// </summary>
		public override string ToString() => this.Build().Text;

		protected static void WriteWhere(SqlWriter writer, string keyword, IWhereBuilder where)
		{
			// A null or empty condition writes no clause. For UPDATE and DELETE this means every
			// row.
			if (where != null && where.HasValues)
			{
				writer.Clause(keyword);
				where.WriteWhere(writer);
			}
		}
	}

	public class SelectBuilder : QueryBuilderBase
	{
		public override bool IsWritingQuery => false;

		/// <summary>
		/// The selected fields; none selects *.
		/// </summary>
		public ISelectField Fields { get; set; }

		public ITableSource From { get; set; }

		public IWhereBuilder Where { get; set; }

		public GroupBy Group { get; set; }

		public IWhereBuilder Having { get; set; }

		public IOrderByBuilder OrderBy { get; set; }

		public Limit Limit { get; set; }

		/// <summary>
		/// A copy holding the same parts.
		/// </summary>
		public SelectBuilder CloneProperties() => (SelectBuilder)this.MemberwiseClone();

		/// <summary>
		/// The WHERE as an AND group that the builder then holds; a condition it held before is
		/// the group's first entry.
		/// </summary>
		public AndWhere GetWhereAsAnd()
		{
			// An existing AND group is returned as it is, so added conditions go straight into
			// Where.
			if (!(this.Where is AndWhere and))
			{
				and = this.Where == null ? new AndWhere() : new AndWhere(this.Where);
				this.Where = and;
			}

			return and;
		}

		/// <summary>
		/// The HAVING as an AND group, like <see cref="GetWhereAsAnd"/>.
		/// </summary>
		public AndWhere GetHavingAsAnd()
		{
			if (!(this.Having is AndWhere and))
			{
				and = this.Having == null ? new AndWhere() : new AndWhere(this.Having);
				this.Having = and;
			}

			return and;
		}

		public override void WriteQuery(SqlWriter writer)
		{
			writer.Clause("SELECT");
			// No fields selects every column.
			if (this.Fields == null)
			{
				writer.Append("*");
			}
			else
			{
				this.Fields.WriteField(writer);
			}

			if (this.From != null)
			{
				writer.Clause("FROM");
				this.From.WriteSource(writer);
			}

			WriteWhere(writer, "WHERE", this.Where);
			if (this.Group != null)
			{
				writer.Clause("GROUP BY");
				this.Group.WriteGroupBy(writer);
			}

			// HAVING is written while the writer knows the aliases of the computed select fields.
			// They are cleared right after, so ORDER BY and LIMIT are written without them.
			writer.HavingAliases = ComputedAliases(this.Fields).ToList();
			WriteWhere(writer, "HAVING", this.Having);
			writer.HavingAliases = null;
			if (this.OrderBy != null)
			{
				writer.Clause("ORDER BY");
				this.OrderBy.WriteOrderBy(writer);
			}

			if (this.Limit != null)
			{
				writer.Clause("LIMIT");
				this.Limit.WriteLimit(writer);
			}
		}

		/// <summary>
		/// The aliases of the computed fields (subqueries, functions) of a select list.
		/// </summary>
		private static IEnumerable<string> ComputedAliases(ISelectField field) =>
			field is FieldCollection fields ? fields.Where(item => item != null).SelectMany(ComputedAliases)
			: field is SubqueryField subquery ? new[] { subquery.Alias }
			: field is SelectFieldBase computed && !(field is Field) ? new[] { computed.Alias }
			: Enumerable.Empty<string>();
	}

	/// <summary>
	/// INSERT INTO `Table` (fields) VALUES (...), (...): one row per entry of <see cref="Values"/>.
	/// </summary>
	public class InsertIntoBuilder : QueryBuilderBase
	{
		/// <summary>
		/// ReplaceIntoBuilder and the upsert reuse this statement with another keyword.
		/// </summary>
		protected virtual string Keyword => "INSERT INTO";

		public override bool IsWritingQuery => true;

		public TableName TableName { get; set; }

		public FieldCollection Fields { get; set; }

		public IEnumerable<IEnumerable<object>> Values { get; set; } = new List<IEnumerable<object>>();

		public override void WriteQuery(SqlWriter writer)
		{
			writer.Clause(this.Keyword);
			this.TableName.WriteSource(writer);
			// Only plain Field entries become columns; other select fields in the collection are
			// skipped.
			writer.Append(" (").List(this.Fields.OfType<Field>(), field => field.WriteExpression(writer)).Append(")");
			// One parenthesised group per row; each value goes through writer.Value.
			writer.Clause("VALUES").List(this.Values, row => writer.Append("(").List(row, value => writer.Value(value)).Append(")"));
		}
	}

	public class ReplaceIntoBuilder : InsertIntoBuilder
	{
		protected override string Keyword => "REPLACE INTO";
	}

	/// <summary>
	/// An insert that updates the row with the same key instead: each field that is no key takes
	/// the inserted value.
	/// </summary>
	public class InsertIntoOnDuplicateKeyUpdateBuilder : InsertIntoBuilder
	{
		/// <summary>
		/// The key fields, which are not updated.
		/// </summary>
		public FieldCollection KeyFields { get; set; } = new FieldCollection();

		public override void WriteQuery(SqlWriter writer)
		{
			base.WriteQuery(writer);
			// Fields are matched to keys by name.
			var keys = this.KeyFields.OfType<Field>().Select(field => field.Name).ToList();
			// If every field is a key, the first field is set to itself. The clause stays valid
			// and a duplicate leaves the row as it was. No fields at all throws here.
			var update = this.Fields.OfType<Field>().Where(field => !keys.Contains(field.Name)).DefaultIfEmpty(this.Fields.OfType<Field>().First());
			writer.Clause("ON DUPLICATE KEY UPDATE").List(update, field =>
			{
				field.WriteExpression(writer);
				// VALUES(column) is the value the insert would have written into that column.
				writer.Append(" = VALUES(");
				field.WriteExpression(writer);
				writer.Append(")");
			});
		}
	}

	public interface ISetList
	{
		void WriteSet(SqlWriter writer);
	}

	/// <summary>
	/// One `column` = value of an UPDATE.
	/// </summary>
	public class KeyValuePair : ISetList
	{
		public KeyValuePair(string field, object value) : this(new Field(field), value)
		{
		}

		public KeyValuePair(Field field, object value)
		{
			this.Field = field;
			this.Value = value;
		}

		public Field Field { get; }

		public object Value { get; }

		public static KeyValuePair FromMappableObject<T>(string propertyName, object value, bool throwException = true)
			=> new KeyValuePair(Mapped.Column<T>(propertyName, throwException), value);

		public void WriteSet(SqlWriter writer)
		{
			this.Field.WriteExpression(writer);
			writer.Append(" = ").Value(this.Value);
		}
	}

	public class KeyValuePairCollection : List<KeyValuePair>, ISetList
	{
		/// <summary>
		/// The pairs are comma-separated as one SET list.
		/// </summary>
		public void WriteSet(SqlWriter writer) => writer.List(this, pair => pair.WriteSet(writer));
	}

	public class UpdateBuilder : QueryBuilderBase
	{
		public override bool IsWritingQuery => true;

		public TableName TableName { get; set; }

		public ISetList SetList { get; set; }

		public IWhereBuilder Where { get; set; }

		public override void WriteQuery(SqlWriter writer)
		{
			writer.Clause("UPDATE");
			this.TableName.WriteSource(writer);
			writer.Clause("SET");
			this.SetList.WriteSet(writer);
			WriteWhere(writer, "WHERE", this.Where);
		}
	}

	public class DeleteBuilder : QueryBuilderBase
	{
		public override bool IsWritingQuery => true;

		public TableName TableName { get; set; }

		public IWhereBuilder Where { get; set; }

		public override void WriteQuery(SqlWriter writer)
		{
			writer.Clause("DELETE FROM");
			this.TableName.WriteSource(writer);
			WriteWhere(writer, "WHERE", this.Where);
		}
	}
}
