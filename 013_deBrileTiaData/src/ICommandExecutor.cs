using System;
using System.Collections.Generic;
using System.Data.Common;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;

namespace de.BrileTia.Data
{
	/// <summary>
	/// Runs statements: a connection handler on a connection of its pool, a transaction on its own.
	/// </summary>
	public interface ICommandExecutor
	{
		/// <summary>
		/// The id an INSERT generated, else the number of rows the statement changed.
		/// </summary>
		long ExecuteNonQuery(IQueryBuilder query);

		long ExecuteNonQuery(string sql);

		T ExecuteScalar<T>(IQueryBuilder query);

		T ExecuteScalar<T>(string sql);

		/// <summary>
		/// The first row mapped, or null when there is none.
		/// </summary>
		T ExecuteMapSingle<T>(IQueryBuilder query) where T : IMappable, new();

		List<T> ExecuteMapAll<T>(IQueryBuilder query) where T : IMappable, new();

		TList ExecuteMapAll<TList, T>(IQueryBuilder query) where TList : ICollection<T>, new() where T : IMappable, new();

		/// <summary>
		/// Maps row after row until onItem returns false.
		/// </summary>
		void ExecuteMap<T>(IQueryBuilder query, Func<T, bool> onItem) where T : IMappable, new();

		/// <summary>
		/// The mapped rows, each given to onItem first; false from onItem ends the list.
		/// </summary>
		TList ExecuteMap<TList, T>(IQueryBuilder query, Func<T, bool> onItem) where TList : ICollection<T>, new() where T : IMappable, new();
	}

	/// <summary>
	/// A transaction's executor; the transaction commits unless it is rolled back.
	/// </summary>
	public interface ITransactionCommandExecutor<TConnection, TCommand, TReader, TTransaction> : ICommandExecutor
	{
		void Commit();

		void Rollback();
	}

	/// <summary>
	/// The statements of <see cref="ICommandExecutor"/> on top of running one command.
	/// </summary>
	public abstract class CommandExecutorBase : ICommandExecutor
	{
		/// <summary>
		/// Runs execute on a command of the statement.
		/// </summary>
		protected abstract TResult Run<TResult>(IQueryBuilder query, Func<DbCommand, TResult> execute);

		protected abstract long GetLastInsertedId(DbCommand command);

		public long ExecuteNonQuery(string sql) => this.ExecuteNonQuery(new RawCommand(sql));

		public long ExecuteNonQuery(IQueryBuilder query) => this.Run(query, command =>
		{
			long rows = command.ExecuteNonQuery();
			var id = this.GetLastInsertedId(command);
			return id > 0 ? id : rows;
		});

		public T ExecuteScalar<T>(string sql) => this.ExecuteScalar<T>(new RawCommand(sql));

		public T ExecuteScalar<T>(IQueryBuilder query) => this.Run(query, command => command.ExecuteScalar().ChangeType<T>());

		public void ExecuteReader(string sql, Action<DbDataReader> read) => this.ExecuteReader(new RawCommand(sql), read);

		public void ExecuteReader(IQueryBuilder query, Action<DbDataReader> read) => this.ExecuteReader(query, reader =>
		{
			read(reader);
			return true;
		});

		public TResult ExecuteReader<TResult>(string sql, Func<DbDataReader, TResult> read) => this.ExecuteReader(new RawCommand(sql), read);

		public TResult ExecuteReader<TResult>(IQueryBuilder query, Func<DbDataReader, TResult> read) => this.Run(query, command =>
		{
			using (var reader = command.ExecuteReader())
			{
				return read(reader);
			}
		});

		public void ExecuteMap<T>(IQueryBuilder query, Func<T, bool> onItem) where T : IMappable, new() => this.ExecuteReader(query, reader =>
		{
			while (reader.Read())
			{
				var item = new T();
				item.Map(new ColumnValueSource(reader));
				if (!onItem(item))
				{
					break;
				}
			}
		});

		public TList ExecuteMap<TList, T>(IQueryBuilder query, Func<T, bool> onItem) where TList : ICollection<T>, new() where T : IMappable, new()
		{
			var result = new TList();
			this.ExecuteMap<T>(query, item =>
			{
				result.Add(item);
				return onItem(item);
			});
			return result;
		}

		public TList ExecuteMapAll<TList, T>(IQueryBuilder query) where TList : ICollection<T>, new() where T : IMappable, new() => this.ExecuteMap<TList, T>(query, item => true);

		public List<T> ExecuteMapAll<T>(IQueryBuilder query) where T : IMappable, new() => this.ExecuteMapAll<List<T>, T>(query);

		public T ExecuteMapSingle<T>(string sql) where T : IMappable, new() => this.ExecuteMapSingle<T>(new RawCommand(sql));

		public T ExecuteMapSingle<T>(IQueryBuilder query) where T : IMappable, new()
		{
			var result = default(T);
			this.ExecuteMap<T>(query, item =>
			{
				result = item;
				return false;
			});
			return result;
		}
	}

	/// <summary>
	/// What <see cref="ConnectionHandler.CommandCreation"/> tells of a command made from SQL text.
	/// </summary>
	public class CommandString
	{
		public CommandString(string command)
		{
			this.Command = command;
		}

		public string Command { get; }
	}

	/// <summary>
	/// What CommandCreation tells of a command made by a builder.
	/// </summary>
	public class QueryBuilderCommand
	{
		public QueryBuilderCommand(IQueryBuilder queryBuilder)
		{
			this.QueryBuilder = queryBuilder;
		}

		public IQueryBuilder QueryBuilder { get; }
	}
}
