namespace de.BrileTia.Data.SQL.Builder
{
	/// <summary>
	/// Left JOIN Right ON On; joins nest on the left, so they are written in the order they were
	/// added.
	/// </summary>
	public class JoinBuilder : ITableSource
	{
		public JoinBuilder()
		{
		}

		public JoinBuilder(ITableSource left, Join join, string rightTable, IOnBuilder on)
		{
			this.Left = left;
			this.Join = join;
			this.Right = new TableName(rightTable);
			this.On = on;
		}

		public ITableSource Left { get; set; }

		public Join Join { get; set; }

		public ITableSource Right { get; set; }

		public IOnBuilder On { get; set; }

		/// <summary>
		/// TLeft joined with TRight on their <see cref="FieldComparer.FromMappableRelation{TLeft, TRight}"/>.
		/// </summary>
		public static JoinBuilder FromMappableRelation<TLeft, TRight>(Join join = Join.Inner) => new JoinBuilder
		{
			Left = TableName.FromMappableObject<TLeft>(),
			Join = join,
			Right = TableName.FromMappableObject<TRight>(),
			On = FieldComparer.FromMappableRelation<TLeft, TRight>()
		};

		public static JoinBuilder FromMappableObject<TLeft, TRight>(Join join = Join.Inner, string left = null, Operator @operator = Operator.Equal, string right = null) => new JoinBuilder
		{
			Left = TableName.FromMappableObject<TLeft>(),
			Join = join,
			Right = TableName.FromMappableObject<TRight>(),
			On = FieldComparer.FromMappableObject<TLeft, TRight>(left, @operator, right)
		};

		/// <summary>
		/// The table of T joined to left.
		/// </summary>
		public static JoinBuilder FromMappableObject<T>(Join join, ITableSource left, IOnBuilder on)
			=> new JoinBuilder { Left = left, Join = join, Right = TableName.FromMappableObject<T>(), On = on };

		public void WriteSource(SqlWriter writer)
		{
			this.Left.WriteSource(writer);
			writer.Clause(this.Join == Join.Left ? "LEFT JOIN" : this.Join == Join.Right ? "RIGHT JOIN" : "INNER JOIN");
			if (this.Right is JoinBuilder)
			{
				writer.Append("(");
				this.Right.WriteSource(writer);
				writer.Append(")");
			}
			else
			{
				this.Right.WriteSource(writer);
			}

			if (this.On != null && this.On.HasValues)
			{
				writer.Append(" ON ");
				this.On.WriteWhere(writer);
			}
		}
	}
}
