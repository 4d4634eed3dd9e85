using de.BrileTia.Core.Mapper;

namespace de.BrileTia.Data.SQL.Builder
{
	/// <summary>
	/// Runs a statement on <see cref="ConnectionHandler.Current"/>.
	/// </summary>
	public static class QueryBuilderExecuteExtensions
	{
		/// <summary>
		/// Each call uses the handler that is ConnectionHandler.Current at that moment.
		/// </summary>
		public static long SqlExecuteNonQuery(this IQueryBuilder query) => ConnectionHandler.Current.ExecuteNonQuery(query);

		public static T SqlExecuteScalar<T>(this IQueryBuilder query) => ConnectionHandler.Current.ExecuteScalar<T>(query);

		public static T SqlExecuteMapSingle<T>(this IQueryBuilder query) where T : IMappable, new() => ConnectionHandler.Current.ExecuteMapSingle<T>(query);
	}
}
