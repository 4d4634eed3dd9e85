using System;
using System.Collections.Generic;
using System.Linq;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.Data.SQL.Builder
{
	/// <summary>
	/// Table and column names of mapped properties.
	/// </summary>
	internal static class Mapped
	{
		/// <summary>
		/// The column of the property of columnType in the table of tableType (a nested object is
		/// stored in its parent's row); an unmapped property is taken as the column name.
		/// </summary>
		public static Field Column(Type tableType, Type columnType, string propertyName, bool throwException = true)
			=> Field.Quoted(MappableObject.GetMap(tableType).TableName, MappableObject.GetFieldByPropertyName(columnType, propertyName, throwException) ?? propertyName);

		public static Field Column<T>(string propertyName, bool throwException = true) => Column(typeof(T), typeof(T), propertyName, throwException);

		public static string Alias<T>(string propertyName, bool throwException = true)
			=> propertyName == null ? null : MappableObject.GetFieldByPropertyName<T>(propertyName, throwException) ?? propertyName;
	}

	/// <summary>
	/// An expression of a SELECT list, written with AS `Alias` when it has one.
	/// </summary>
	public abstract class SelectFieldBase : ISelectField
	{
		public string Alias { get; set; }

		/// <summary>
		/// The expression without its alias.
		/// </summary>
		public abstract void WriteExpression(SqlWriter writer);

		public void WriteField(SqlWriter writer)
		{
			this.WriteExpression(writer);
			if (this.Alias != null)
			{
				writer.Append(" AS ").Name(this.Alias);
			}
		}

		/// <summary>
		/// An operand of a function: an expression, a subquery, or else a value as a parameter.
		/// </summary>
		internal static void WriteOperand(SqlWriter writer, object operand)
		{
			switch (operand)
			{
				case SelectFieldBase field:
					field.WriteExpression(writer);
					break;
				case IQueryBuilder query:
					writer.Append("(").Query(query).Append(")");
					break;
				case ISelectField field:
					field.WriteField(writer);
					break;
				default:
					writer.Value(operand);
					break;
			}
		}
	}

	/// <summary>
	/// A column, `Table`.`Column` [AS `Alias`]; made from text (new Field("x")) it is written as given.
	/// </summary>
	public class Field : SelectFieldBase
	{
		private readonly bool quoted;

		public Field(string name, string alias = null)
		{
			this.Name = name;
			this.Alias = alias;
		}

		private Field(string table, string column, bool quoted)
		{
			this.Table = table;
			this.Name = column;
			this.quoted = quoted;
		}

		public static Field All => new Field("*");

		public string Table { get; }

		public string Name { get; }

		public static Field FromMappableObject<T>(string propertyName, string alias = null, bool throwException = true)
			=> Mapped.Column<T>(propertyName, throwException).As(alias);

		public static Field FromMappableObject<T>(string propertyName, bool throwException) => Mapped.Column<T>(propertyName, throwException);

		/// <summary>
		/// The column of T, named as the column of TAlias's property, so that property is filled.
		/// </summary>
		public static Field FromMappableObject<T, TAlias>(string propertyName, string aliasPropertyName, bool throwException = true)
			=> Mapped.Column<T>(propertyName, throwException).As(Mapped.Alias<TAlias>(aliasPropertyName, throwException));

		/// <summary>
		/// A column of the object of type TNested that is stored in the row of TParent.
		/// </summary>
		public static Field FromNestedMappableObject<TParent, TNested, TAlias>(string propertyName, string aliasPropertyName)
			=> Mapped.Column(typeof(TParent), typeof(TNested), propertyName).As(Mapped.Alias<TAlias>(aliasPropertyName));

		/// <summary>
		/// `table`.`column`, or `column` without a table.
		/// </summary>
		internal static Field Quoted(string table, string column) => new Field(table, column, true);

		internal Field As(string alias)
		{
			this.Alias = alias;
			return this;
		}

		public override void WriteExpression(SqlWriter writer)
		{
			if (!this.quoted)
			{
				writer.Append(this.Name);
				return;
			}

			if (this.Table != null && !(writer.HavingAliases?.Contains(this.Name) ?? false))
			{
				writer.Name(this.Table).Append(".");
			}

			if (this.Name == "*")
			{
				writer.Append("*");
			}
			else
			{
				writer.Name(this.Name);
			}
		}
	}

	/// <summary>
	/// A table; in a field list it stands for all its columns (`Table`.*).
	/// </summary>
	public class TableName : ISelectField, ITableSource
	{
		public TableName(string name)
		{
			this.Name = name;
		}

		public string Name { get; }

		public static TableName FromMappableObject<T>() => new TableName(MappableObject.GetTableName<T>());

		public void WriteField(SqlWriter writer) => writer.Name(this.Name).Append(".*");

		public void WriteSource(SqlWriter writer) => writer.Name(this.Name);

		public override string ToString() => this.Name;
	}

	/// <summary>
	/// A table source under another name: `Table` AS `Alias`.
	/// </summary>
	public class TableAlias : ITableSource
	{
		public ITableSource From { get; set; }

		public string Alias { get; set; }

		public void WriteSource(SqlWriter writer)
		{
			this.From.WriteSource(writer);
			writer.Append(" AS ").Name(this.Alias);
		}
	}

	/// <summary>
	/// An aggregate function over a field, e.g. COUNT(*) or SUM(`T`.`Menge`).
	/// </summary>
	public abstract class AggregateField : SelectFieldBase
	{
		protected AggregateField(string function, Field field)
		{
			this.Function = function;
			this.Field = field;
		}

		public string Function { get; }

		public Field Field { get; }

		public override void WriteExpression(SqlWriter writer)
		{
			writer.Append(this.Function + "(");
			this.Field.WriteExpression(writer);
			writer.Append(")");
		}
	}

	/// <summary>
	/// IFNULL(Field, AltenativeValue): the alternative is an expression or a value.
	/// </summary>
	public class IfNull : SelectFieldBase
	{
		public IfNull()
		{
		}

		public IfNull(object field, object altenativeValue)
		{
			this.Field = field;
			this.AltenativeValue = altenativeValue;
		}

		/// <summary>
		/// A field, function or subquery.
		/// </summary>
		public object Field { get; set; }

		public object AltenativeValue { get; set; }

		public override void WriteExpression(SqlWriter writer)
		{
			writer.Append("IFNULL(");
			WriteOperand(writer, this.Field);
			writer.Append(", ");
			WriteOperand(writer, this.AltenativeValue);
			writer.Append(")");
		}
	}

	public enum MathSymbol
	{
		Add,
		Subtract,
		Multiply,
		Divide
	}

	/// <summary>
	/// (Left op Right) of two expressions, subqueries or values.
	/// </summary>
	public class MultiFunction : SelectFieldBase
	{
		public MultiFunction()
		{
		}

		public MultiFunction(object left, MathSymbol @operator, object right)
		{
			this.Left = left;
			this.Operator = @operator;
			this.Right = right;
		}

		public object Left { get; set; }

		public MathSymbol Operator { get; set; }

		public object Right { get; set; }

		public override void WriteExpression(SqlWriter writer)
		{
			writer.Append("(");
			WriteOperand(writer, this.Left);
			writer.Append(this.Operator == MathSymbol.Add ? " + " : this.Operator == MathSymbol.Subtract ? " - " : this.Operator == MathSymbol.Multiply ? " * " : " / ");
			WriteOperand(writer, this.Right);
			writer.Append(")");
		}
	}

	public class Count : AggregateField
	{
		public Count(Field field) : base("COUNT", field)
		{
		}

		public static Count All => new Count(Field.All);
	}

	public class Sum : AggregateField
	{
		public Sum(Field field) : base("SUM", field)
		{
		}

		public static Sum FromMappableObject<T>(string propertyName) => new Sum(Mapped.Column<T>(propertyName));

		public static Sum FromNestedMappableObject<TParent, TNested>(string propertyName) => new Sum(Mapped.Column(typeof(TParent), typeof(TNested), propertyName));
	}

	public class Max : AggregateField
	{
		public Max(Field field) : base("MAX", field)
		{
		}

		public static Max FromMappableObject<T>(string propertyName) => new Max(Mapped.Column<T>(propertyName));
	}

	public class Min : AggregateField
	{
		public Min(Field field) : base("MIN", field)
		{
		}

		public static Min FromMappableObject<T>(string propertyName) => new Min(Mapped.Column<T>(propertyName));
	}

	/// <summary>
	/// (SELECT ...) AS `Alias`: a value column or a derived table.
	/// </summary>
	public class SubqueryField : ISelectField, ITableSource
	{
		public SubqueryField()
		{
		}

		public SubqueryField(SelectBuilder select, string alias)
		{
			this.Select = select;
			this.Alias = alias;
		}

		public SelectBuilder Select { get; set; }

		public string Alias { get; set; }

		public void WriteField(SqlWriter writer)
		{
			writer.Append("(").Query(this.Select).Append(")");
			if (this.Alias != null)
			{
				writer.Append(" AS ").Name(this.Alias);
			}
		}

		public void WriteSource(SqlWriter writer) => this.WriteField(writer);
	}

	/// <summary>
	/// Several select fields; null entries are left out.
	/// </summary>
	public class FieldCollection : List<ISelectField>, ISelectField
	{
		public FieldCollection()
		{
		}

		public FieldCollection(params ISelectField[] fields) : base(fields)
		{
		}

		/// <summary>
		/// The columns of the properties of T.
		/// </summary>
		public static FieldCollection FromMappableObject<T>(params string[] propertyNames)
			=> new FieldCollection(propertyNames.Select(name => (ISelectField)Mapped.Column<T>(name)).ToArray());

		public void WriteField(SqlWriter writer) => writer.List(this.FindAll(field => field != null), field => field.WriteField(writer));
	}

	public class OrderBy : IOrderByBuilder
	{
		public OrderBy(string field, SortDirection sortDirection = SortDirection.Ascending) : this(new Field(field), sortDirection)
		{
		}

		public OrderBy(Field field, SortDirection sortDirection = SortDirection.Ascending)
		{
			this.Field = field;
			this.SortDirection = sortDirection;
		}

		public Field Field { get; }

		public SortDirection SortDirection { get; }

		public static OrderBy FromMappableObject<T>(string propertyName, SortDirection sortDirection = SortDirection.Ascending, bool throwException = true)
			=> new OrderBy(Mapped.Column<T>(propertyName, throwException), sortDirection);

		public void WriteOrderBy(SqlWriter writer)
		{
			this.Field.WriteExpression(writer);
			writer.Append(this.SortDirection == SortDirection.Descending ? " DESC" : " ASC");
		}
	}

	/// <summary>
	/// Several sort orders, the first one first.
	/// </summary>
	public class OrderByCollecion : List<IOrderByBuilder>, IOrderByBuilder
	{
		public void WriteOrderBy(SqlWriter writer) => writer.List(this, orderBy => orderBy.WriteOrderBy(writer));
	}

	public class GroupBy
	{
		public GroupBy(Field field)
		{
			this.Field = field;
		}

		public Field Field { get; }

		public static GroupBy FromMappableObject<T>(string propertyName) => new GroupBy(Mapped.Column<T>(propertyName));

		public void WriteGroupBy(SqlWriter writer) => this.Field.WriteExpression(writer);
	}

	public class Limit
	{
		public Limit(long count)
		{
			this.Count = count;
		}

		public long Count { get; }

		public void WriteLimit(SqlWriter writer) => writer.Append(this.Count.ToString());
	}
}
