using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using de.BrileTia.Core;

namespace de.BrileTia.Data.SQL.Builder
{
	#region Parts

	/// <summary>
	/// A part of a SELECT list.
	/// </summary>
	public interface ISelectField
	{
		void WriteField(SqlWriter writer);
	}

	/// <summary>
	/// A table, join or subquery after FROM.
	/// </summary>
	public interface ITableSource
	{
		void WriteSource(SqlWriter writer);
	}

	public interface IWhereBuilder
	{
		/// <summary>
		/// False for an empty condition group, which is left out of the SQL.
		/// </summary>
		bool HasValues { get; }

		void WriteWhere(SqlWriter writer);
	}

	public interface IOrderByBuilder
	{
		void WriteOrderBy(SqlWriter writer);
	}

	/// <summary>
	/// A whole statement. <see cref="Build()"/> gives its text with its values as parameters.
	/// </summary>
	public interface IQueryBuilder
	{
		/// <summary>
		/// True for statements that change data.
		/// </summary>
		bool IsWritingQuery { get; }

		QueryFormatting Formatting { get; }

		SqlQuery Build();

		/// <summary>
		/// Appends the text; with <see cref="QueryFormatting.DoFormatting"/> each clause starts a
		/// line indented by indent tabs.
		/// </summary>
		void Build(StringBuilder sb, QueryFormatting formatting, int indent);

		void WriteQuery(SqlWriter writer);
	}

	public enum Operator
	{
		Equal,
		NotEqual,
		GreaterThan,
		GreaterThanOrEqual,
		LessThan,
		SmallerThanOrEqual,

		/// <summary>
		/// Null-safe equality (&lt;=&gt;): NULL is NULL.
		/// </summary>
		Is,
		IsNot,
		NotIn
	}

	public enum Join
	{
		Inner,
		Left,
		Right
	}

	public enum SortDirection
	{
		Ascending,
		Descending
	}

	#endregion

	public class QueryFormatting
	{
		public bool DoFormatting { get; set; }

		public QueryFormatting Clone() => (QueryFormatting)this.MemberwiseClone();
	}

	/// <summary>
	/// Collects the SQL text of a statement and the values it takes as parameters (@p0, @p1, ...).
	/// </summary>
	public class SqlWriter
	{
		private readonly StringBuilder text;

		public SqlWriter(StringBuilder text = null, QueryFormatting formatting = null, int indent = 0)
		{
			this.text = text ?? new StringBuilder();
			this.Formatting = formatting ?? new QueryFormatting();
			this.Indent = indent;
		}

		public QueryFormatting Formatting { get; }

		public int Indent { get; set; }

		/// <summary>
		/// While a HAVING is written: the aliases of the select's computed fields. A column named
		/// as one of them is written there as the bare alias, since it is no column of a table.
		/// </summary>
		internal ICollection<string> HavingAliases { get; set; }

		public List<KeyValuePair<string, object>> Parameters { get; } = new List<KeyValuePair<string, object>>();

		public SqlWriter Append(string sql)
		{
			this.text.Append(sql);
			return this;
		}

		/// <summary>
		/// A clause keyword such as FROM: on a new line when formatting, else after a space.
		/// </summary>
		public SqlWriter Clause(string keyword)
		{
			if (this.Formatting.DoFormatting)
			{
				this.text.AppendLine().Append('\t', this.Indent);
			}
			else if (this.text.Length > 0 && this.text[this.text.Length - 1] != '(')
			{
				this.text.Append(' ');
			}

			return this.Append(keyword).Append(" ");
		}

		/// <summary>
		/// A quoted identifier, e.g. `Kunde`.
		/// </summary>
		public SqlWriter Name(string identifier) => this.Append("`" + identifier.Replace("`", "``") + "`");

		/// <summary>
		/// A value as a new parameter; enums go in as their number, types the database does not
		/// know as decimal through their conversion operator, or else as text.
		/// </summary>
		public SqlWriter Value(object value)
		{
			if (value is Enum e)
			{
				value = Convert.ChangeType(e, Enum.GetUnderlyingType(e.GetType()));
			}
			else if (value != null && !(value is string || value is byte[] || value is decimal || value is DateTime || value is TimeSpan || value is Guid || value is DBNull || value.GetType().IsPrimitive))
			{
				try
				{
					value = value.ChangeType<decimal>();
				}
				catch (Exception ex) when (ex is InvalidCastException || ex is FormatException)
				{
					value = value.ToString();
				}
			}

			var name = "@p" + this.Parameters.Count;
			this.Parameters.Add(new KeyValuePair<string, object>(name, value ?? DBNull.Value));
			return this.Append(name);
		}

		public SqlWriter List<T>(IEnumerable<T> items, Action<T> write, string separator = ", ")
		{
			var first = true;
			foreach (var item in items)
			{
				if (!first)
				{
					this.Append(separator);
				}

				first = false;
				write(item);
			}

			return this;
		}

		/// <summary>
		/// A statement inside this one, e.g. a subquery: its parameters join this writer's.
		/// </summary>
		public SqlWriter Query(IQueryBuilder query)
		{
			this.Indent++;
			query.WriteQuery(this);
			this.Indent--;
			return this;
		}

		public override string ToString() => this.text.ToString();
	}

	/// <summary>
	/// A built statement: its text and the parameter values.
	/// </summary>
	public sealed class SqlQuery : IQueryBuilder
	{
		public SqlQuery(string text, IEnumerable<KeyValuePair<string, object>> parameters = null, bool isWritingQuery = false)
		{
			this.Text = text;
			this.Parameters = (parameters ?? Enumerable.Empty<KeyValuePair<string, object>>()).ToList();
			this.IsWritingQuery = isWritingQuery;
		}

		public string Text { get; }

		public IReadOnlyList<KeyValuePair<string, object>> Parameters { get; }

		public bool IsWritingQuery { get; }

		public QueryFormatting Formatting { get; } = new QueryFormatting();

		public SqlQuery Build() => this;

		public void Build(StringBuilder sb, QueryFormatting formatting, int indent) => sb.Append(this.Text);

		public void WriteQuery(SqlWriter writer)
		{
			writer.Append(this.Text);
			writer.Parameters.AddRange(this.Parameters);
		}

		public override string ToString() => this.Text;
	}

	/// <summary>
	/// SQL given as text, used as a statement or as part of one (e.g. ORDER BY RAND()).
	/// </summary>
	public class RawCommand : IQueryBuilder, IOrderByBuilder
	{
		public RawCommand(string sql)
		{
			this.Sql = sql;
		}

		public string Sql { get; }

		public bool IsWritingQuery => !this.Sql.TrimStart().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase);

		public QueryFormatting Formatting { get; } = new QueryFormatting();

		public SqlQuery Build() => new SqlQuery(this.Sql, null, this.IsWritingQuery);

		public void Build(StringBuilder sb, QueryFormatting formatting, int indent) => sb.Append(this.Sql);

		public void WriteQuery(SqlWriter writer) => writer.Append(this.Sql);

		public void WriteOrderBy(SqlWriter writer) => writer.Append(this.Sql);

		public override string ToString() => this.Sql;
	}
}
