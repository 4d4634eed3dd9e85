using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.Data.SQL.Builder
{
	/// <summary>
	/// Conditions joined by AND or OR, in parentheses; null and empty entries are left out.
	/// </summary>
	public abstract class WhereCollection : List<IWhereBuilder>, IWhereBuilder
	{
		private readonly string separator;

		protected WhereCollection(string separator, IEnumerable<IWhereBuilder> items) : base(items)
		{
			this.separator = separator;
		}

		public bool HasValues => this.Any(item => item != null && item.HasValues);

		public void WriteWhere(SqlWriter writer)
		{
			writer.Append("(").List(this.Where(item => item != null && item.HasValues), item => item.WriteWhere(writer), this.separator).Append(")");
		}
	}

	public class AndWhere : WhereCollection
	{
		public AndWhere(params IWhereBuilder[] items) : base(" AND ", items)
		{
		}
	}

	public class OrWhere : WhereCollection
	{
		public OrWhere(params IWhereBuilder[] items) : base(" OR ", items)
		{
		}
	}

	/// <summary>
	/// A comparison of two SQL expressions.
	/// </summary>
	public abstract class ComparerBase : IWhereBuilder
	{
		protected ComparerBase(Field field, Operator @operator)
		{
			this.Field = field;
			this.Operator = @operator;
		}

		public Field Field { get; }

		public Operator Operator { get; }

		public bool HasValues => true;

		public virtual void WriteWhere(SqlWriter writer)
		{
			if (this.Operator == Operator.IsNot)
			{
				writer.Append("NOT ");
			}

			writer.Append("(");
			this.Field.WriteExpression(writer);
			writer.Append(" " + ToSql(this.Operator) + " ");
			this.WriteRight(writer);
			writer.Append(")");
		}

		protected abstract void WriteRight(SqlWriter writer);

		private static string ToSql(Operator op)
		{
			switch (op)
			{
				case Operator.Equal: return "=";
				case Operator.NotEqual: return "<>";
				case Operator.GreaterThan: return ">";
				case Operator.GreaterThanOrEqual: return ">=";
				case Operator.LessThan: return "<";
				case Operator.SmallerThanOrEqual: return "<=";
				case Operator.Is:
				case Operator.IsNot: return "<=>";
				case Operator.NotIn: return "NOT IN";
				default: throw new ArgumentOutOfRangeException(nameof(op), op, null);
			}
		}
	}

	/// <summary>
	/// A column compared with a value; NOT IN takes a list of values.
	/// </summary>
	public class FieldValueComparer : ComparerBase
	{
		public FieldValueComparer(string field, Operator @operator, object value) : this(new Field(field), @operator, value)
		{
		}

		public FieldValueComparer(Field field, Operator @operator, object value) : base(field, @operator)
		{
			this.Right = value;
		}

		/// <summary>
		/// The value compared with.
		/// </summary>
		public object Right { get; set; }

		public static FieldValueComparer FromMappableObject<T>(string propertyName, Operator @operator = Operator.Equal, object value = null, bool throwException = true)
			=> new FieldValueComparer(Mapped.Column<T>(propertyName, throwException), @operator, value);

		/// <summary>
		/// = NULL and &lt;&gt; NULL are never true: with a null value Equal is written IS NULL and
		/// NotEqual IS NOT NULL.
		/// </summary>
		public override void WriteWhere(SqlWriter writer)
		{
			if (this.Right == null && (this.Operator == Operator.Equal || this.Operator == Operator.NotEqual))
			{
				new IsNull(this.Field, this.Operator == Operator.NotEqual).WriteWhere(writer);
			}
			else
			{
				base.WriteWhere(writer);
			}
		}

		protected override void WriteRight(SqlWriter writer)
		{
			if (this.Operator == Operator.NotIn)
			{
				var values = this.Right is IEnumerable list && !(this.Right is string) ? list.Cast<object>() : new[] { this.Right };
				writer.Append("(").List(values, value => writer.Value(value)).Append(")");
			}
			else
			{
				writer.Value(this.Right);
			}
		}
	}

	/// <summary>
	/// The condition of a join.
	/// </summary>
	public interface IOnBuilder : IWhereBuilder
	{
	}

	/// <summary>
	/// Two columns compared, e.g. the condition of a join.
	/// </summary>
	public class FieldComparer : ComparerBase, IOnBuilder
	{
		public FieldComparer(string left, Operator @operator, string right) : this(new Field(left), @operator, new Field(right))
		{
		}

		public FieldComparer(Field left, Operator @operator, Field right) : base(left, @operator)
		{
			this.Right = right;
		}

		public Field Right { get; }

		public static FieldComparer FromMappableObject<TLeft, TRight>(string leftPropertyName, Operator @operator, string rightPropertyName, bool throwException = true)
			=> new FieldComparer(Mapped.Column<TLeft>(leftPropertyName, throwException), @operator, Mapped.Column<TRight>(rightPropertyName, throwException));

		/// <summary>
		/// Compares columns of nested objects: the property of TNested in the row of TParentObject
		/// with the property of ONested in the row of OParentObject.
		/// </summary>
		public static FieldComparer FromNestedMappableObject<TParentObject, TNested, OParentObject, ONested>(string nameofTProperty, Operator @operator, string nameofOProperty)
			=> new FieldComparer(Mapped.Column(typeof(TParentObject), typeof(TNested), nameofTProperty), @operator, Mapped.Column(typeof(OParentObject), typeof(ONested), nameofOProperty));

		/// <summary>
		/// The key column of one type equal to the column of the other that refers to it through a
		/// <see cref="RelationAttribute"/> or <see cref="ForeignKeyAttribute"/>, looked up on TLeft
		/// first, then on TRight. A relation of a type to itself (a position's ChildOf) links no two
		/// types and is passed over.
		/// </summary>
		public static FieldComparer FromMappableRelation<TLeft, TRight>()
		{
			foreach (var (from, to) in new[] { (typeof(TLeft), typeof(TRight)), (typeof(TRight), typeof(TLeft)) })
			{
				var field = MappableObject.GetMap(from).FirstOrDefault(f => f.Relation != null && !f.Relation.Type.IsAssignableFrom(from) && (f.Relation.Type.IsAssignableFrom(to) || to.IsAssignableFrom(f.Relation.Type)));
				if (field != null)
				{
					var key = Mapped.Column(to, to, field.Relation.PropertyName);
					var reference = Field.Quoted(MappableObject.GetMap(from).TableName, field.Name);
					return from == typeof(TLeft) ? new FieldComparer(reference, Operator.Equal, key) : new FieldComparer(key, Operator.Equal, reference);
				}
			}

			throw new InvalidOperationException($"No relation between {typeof(TLeft).FullName} and {typeof(TRight).FullName}");
		}

		protected override void WriteRight(SqlWriter writer) => this.Right.WriteExpression(writer);
	}

	/// <summary>
	/// column IS NULL, or IS NOT NULL when inverted.
	/// </summary>
	public class IsNull : IWhereBuilder
	{
		public IsNull(Field field, bool invert = false)
		{
			this.Field = field;
			this.Invert = invert;
		}

		public Field Field { get; }

		public bool Invert { get; }

		public bool HasValues => true;

		public static IsNull FromMappableObject<T>(string propertyName, bool invert = false, bool throwException = true)
			=> new IsNull(Mapped.Column<T>(propertyName, throwException), invert);

		public void WriteWhere(SqlWriter writer)
		{
			this.Field.WriteExpression(writer);
			writer.Append(this.Invert ? " IS NOT NULL" : " IS NULL");
		}
	}

	/// <summary>
	/// column LIKE '%text%', where each run of whitespace inside the text matches anything, so
	/// "ab  cd" finds "ab-cd" and "abxcd"; % and _ in the text match only themselves.
	/// </summary>
	public class LikeWhereFrontBackWhitespaceBuilder : IWhereBuilder
	{
		public LikeWhereFrontBackWhitespaceBuilder(Field field, string text)
		{
			this.Field = field;
			this.Text = text;
		}

		public Field Field { get; }

		public string Text { get; }

		public bool HasValues => true;

		public static LikeWhereFrontBackWhitespaceBuilder FromMappableObject<T>(string propertyName, string text, bool throwException = true)
			=> new LikeWhereFrontBackWhitespaceBuilder(Mapped.Column<T>(propertyName, throwException), text);

		public void WriteWhere(SqlWriter writer)
		{
			var escaped = (this.Text ?? string.Empty).Trim().Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
			this.Field.WriteExpression(writer);
			writer.Append(" LIKE ").Value("%" + System.Text.RegularExpressions.Regex.Replace(escaped, @"\s+", "%") + "%");
		}
	}

	public enum InBuilderNoItemsBehavior
	{
		/// <summary>
		/// FALSE.
		/// </summary>
		NoRowsReturned,

		/// <summary>
		/// TRUE.
		/// </summary>
		AlwaysTrue,

		/// <summary>
		/// column IN (NULL), which no row matches.
		/// </summary>
		CreateInForNoItems
	}

	/// <summary>
	/// column IN (values), or NOT IN with <see cref="IsNot"/>. An empty list is written as its
	/// <see cref="InBuilderNoItemsBehavior"/> says, before IsNot is applied.
	/// </summary>
	public class InBuilder<T> : IWhereBuilder
	{
		public InBuilder(Field field, IEnumerable<T> values, InBuilderNoItemsBehavior noItemsBehavior = InBuilderNoItemsBehavior.NoRowsReturned, bool isNot = false)
		{
			this.Field = field;
			this.Values = values.ToList();
			this.NoItemsBehavior = noItemsBehavior;
			this.IsNot = isNot;
		}

		public Field Field { get; }

		public List<T> Values { get; }

		public InBuilderNoItemsBehavior NoItemsBehavior { get; }

		public bool IsNot { get; set; }

		public bool HasValues => true;

		public static InBuilder<T> CreateFromMappableObject<TObject>(string propertyName, IEnumerable<T> values, bool throwException = true,
			InBuilderNoItemsBehavior noItemsBehavior = InBuilderNoItemsBehavior.NoRowsReturned, bool isNot = false)
			=> new InBuilder<T>(Mapped.Column<TObject>(propertyName, throwException), values, noItemsBehavior, isNot);

		public void WriteWhere(SqlWriter writer)
		{
			writer.Append(this.IsNot ? "NOT (" : "(");
			if (this.Values.Count == 0 && this.NoItemsBehavior != InBuilderNoItemsBehavior.CreateInForNoItems)
			{
				writer.Append(this.NoItemsBehavior == InBuilderNoItemsBehavior.AlwaysTrue ? "TRUE" : "FALSE");
			}
			else
			{
				this.Field.WriteExpression(writer);
				writer.Append(" IN (");
				if (this.Values.Count == 0)
				{
					writer.Append("NULL");
				}

				writer.List(this.Values, value => writer.Value(value)).Append(")");
			}

			writer.Append(")");
		}
	}
}
