/*
 * Keeps a pool of open connections and runs each statement on a connection borrowed from it. Open
 * makes and opens ConnectionCount connections and only then replaces the pool. Run takes a handle
 * for one statement, builds the command through CreateCommand and gives the connection back when
 * the handle is disposed. A ConnectionTransaction instead holds one connection and its
 * DbTransaction until it is disposed. The static Current is set by the constructor and cleared by
 * Dispose, and the static Sql* members forward to it, so a handler must be created with
 * setAsCurrent and opened before they are used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using de.BrileTia.Core.Collection;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;

namespace de.BrileTia.Data
{
	/// <summary>
	/// Opens <see cref="ConnectionCount"/> connections and runs each statement on a free one;
	/// callers wait while all are in use. The static Sql* members run on <see cref="Current"/>.
	/// </summary>
	public abstract class ConnectionHandler : CommandExecutorBase, IDisposable
	{
		/// <summary>
		/// Null until Open has run and again after Dispose; FreeConnections reports 0 in both
		/// states.
		/// </summary>
		private ConnectionPool pool;

		/// <param name="setAsCurrent">Makes this handler <see cref="Current"/>.</param>
		protected ConnectionHandler(bool setAsCurrent)
		{
			if (setAsCurrent)
			{
				// Current is static, so the handler built last with setAsCurrent replaces any
				// earlier one.
				Current = this;
			}
		}

		#region Subtypes

		public class CommandCreationEventArgs : EventArgs
		{
			public CommandCreationEventArgs(object command, DbCommand dbCommand)
			{
				this.Command = command;
				this.DbCommand = dbCommand;
			}

			/// <summary>
			/// A <see cref="CommandString"/> or a <see cref="QueryBuilderCommand"/>.
			/// </summary>
			public object Command { get; }

			public DbCommand DbCommand { get; }
		}

		/// <summary>
		/// A connection of the pool with an open transaction. It commits at the end of the action
		/// of <see cref="UseTransaction(Action{ConnectionTransaction}, IsolationLevel, bool)"/>, or
		/// on Dispose, unless it was rolled back; Dispose gives the connection back.
		/// </summary>
		public class ConnectionTransaction : CommandExecutorBase, IDisposable
		{
			private readonly ConnectionHandler handler;
			private readonly IDisposable connectionHandle;

			internal ConnectionTransaction(ConnectionHandler handler, IsolationLevel isolationLevel)
			{
				this.handler = handler;
				// The connection stays taken from the pool for the whole life of the transaction.
				// Statements run on the handler rather than on this transaction inside the action
				// need another connection from the pool.
				var handle = handler.GetConnection();
				this.connectionHandle = handle;
				this.Connection = handle.Connection;
				this.Transaction = this.Connection.BeginTransaction(isolationLevel);
			}

			public DbConnection Connection { get; }

			public DbTransaction Transaction { get; }

			public bool IsCompleted { get; private set; }

			public void Commit()
			{
				this.Transaction.Commit();
				this.IsCompleted = true;
			}

			public void Rollback()
			{
				this.Transaction.Rollback();
				this.IsCompleted = true;
			}

			public void Dispose()
			{
				try
				{
					// Neither Commit nor Rollback was called, so leaving the transaction open
					// counts as success and commits.
					if (!this.IsCompleted)
					{
						this.Commit();
					}
				}
				finally
				{
					// Runs even when the commit throws. The transaction is disposed before the
					// handle, so the connection goes back to the pool without it.
					this.Transaction.Dispose();
					this.connectionHandle.Dispose();
				}
			}

			protected override TResult Run<TResult>(IQueryBuilder query, Func<DbCommand, TResult> execute)
			{
				// The command is bound to this connection and transaction, so it runs inside the
				// transaction. It is disposed once execute returns, which is why ExecuteReader
				// finishes reading inside its callback.
				using (var command = this.handler.CreateCommand(this.Connection, this.Transaction, query))
				{
					return execute(command);
				}
			}

			protected override long GetLastInsertedId(DbCommand command) => this.handler.GetLastInsertedId(command);
		}

		private sealed class ConnectionHandle : PoolItemHandle<DbConnection>
		{
			public DbConnection Connection => this.Item;
		}

		private sealed class ConnectionPool : Pool<DbConnection, ConnectionHandle>
		{
			private readonly Action changed;

			public ConnectionPool(IEnumerable<DbConnection> connections, Action changed) : base(connections)
			{
				this.changed = changed;
			}

			protected override ConnectionHandle GetPoolItemHandleInstance() => new ConnectionHandle();

			/// <summary>
			/// Releasing a connection raises the handler's FreeConnectionCountChangedEvent through
			/// this callback. The taking side is raised in GetConnection.
			/// </summary>
			protected override void OnReleased(DbConnection item, ReleaseActionType releaseActionType) => this.changed();
		}

		#endregion

		#region Properties and events

		public static ConnectionHandler Current { get; private set; }

		public static TraceSource TraceSource { get; } = new TraceSource("ConnectionHandler");

		public virtual int ConnectionCount => 1;

		public int FreeConnections => this.pool?.UnusedItemsCount ?? 0;

		public event EventHandler FreeConnectionCountChangedEvent;

		/// <summary>
		/// Raised for each command before it runs.
		/// </summary>
		public event EventHandler<CommandCreationEventArgs> CommandCreation;

		#endregion

		#region Connection

		/// <summary>
		/// Virtual so the typed handler can return a transaction that also implements its typed
		/// executor interface.
		/// </summary>
		protected virtual ConnectionTransaction CreateTransaction(IsolationLevel isolationLevel) => new ConnectionTransaction(this, isolationLevel);

		/// <summary>
		/// Opens the connections that createConnection makes; onCreated gets the number and the
		/// connection of each.
		/// </summary>
		protected void Open(Func<DbConnection> createConnection, Action<int, DbConnection> onCreated)
		{
			// Each connection is added to the list before it is opened, so one whose Open throws
			// is still disposed in the catch. For example, with ConnectionCount 3 and a failure
			// opening the third, all three are disposed and the old pool stays in place.
			var connections = new List<DbConnection>();
			try
			{
				for (int i = 0; i < this.ConnectionCount; i++)
				{
					var connection = createConnection();
					connections.Add(connection);
					connection.Open();
					onCreated?.Invoke(i, connection);
				}
			}
			catch
			{
				connections.ForEach(connection => connection.Dispose());
				throw;
			}

			// The old pool is replaced only after every new connection opened, so calling Open
			// again swaps in a fresh set of connections.
			this.pool?.Dispose();
			this.pool = new ConnectionPool(connections, () => this.FreeConnectionCountChangedEvent?.Invoke(this, EventArgs.Empty));
		}

		public void Dispose()
		{
			this.pool?.Dispose();
			this.pool = null;
			// Clears Current only when it still points here, so disposing a handler that was
			// replaced leaves the newer one untouched.
			if (Current == this)
			{
				Current = null;
			}
		}

		#endregion

		#region Execution

		/// <summary>
		/// Runs action in a transaction on one connection, which commits at its end unless the
		/// action rolled it back. An exception rolls it back and is passed on when throwException
		/// is set, else traced.
		/// </summary>
		public void UseTransaction(Action<ConnectionTransaction> action, IsolationLevel isolationLevel = IsolationLevel.Unspecified, bool throwException = true)
		{
			// The using makes Dispose run even when the action throws. Dispose commits only if the
			// catch below did not complete the transaction.
			using (var transaction = this.CreateTransaction(isolationLevel))
			{
				try
				{
					action(transaction);
				}
				catch (Exception ex)
				{
					// The rollback comes before Dispose, so the failed work is not committed. If
					// the action had already committed or rolled back before throwing, nothing
					// more is done here.
					if (!transaction.IsCompleted)
					{
						transaction.Rollback();
					}

					// Traced whether or not the exception is passed on. With throwException false
					// it ends here, and Dispose only releases the connection.
					TraceSource.TraceEvent(TraceEventType.Error, 0, ex.ToString());
					if (throwException)
					{
						throw;
					}
				}
			}
		}

		/// <summary>
		/// A transaction for the caller to run statements on; disposing it commits (unless rolled
		/// back) and gives the connection back.
		/// </summary>
		public ConnectionTransaction UseTransaction(IsolationLevel isolationLevel = IsolationLevel.Unspecified) => this.CreateTransaction(isolationLevel);

		protected override TResult Run<TResult>(IQueryBuilder query, Func<DbCommand, TResult> execute)
		{
			// The usings end in reverse order: the command is disposed first, then the handle
			// gives the connection back.
			using (var handle = this.GetConnection())
			using (var command = this.CreateCommand(handle.Connection, null, query))
			{
				return execute(command);
			}
		}

		private DbCommand CreateCommand(DbConnection connection, DbTransaction transaction, IQueryBuilder query)
		{
			// Built once, and its text and parameters are copied into the provider command.
			var sql = query.Build();
			var command = connection.CreateCommand();
			command.CommandText = sql.Text;
			command.Transaction = transaction;
			foreach (var parameter in sql.Parameters)
			{
				var dbParameter = command.CreateParameter();
				dbParameter.ParameterName = parameter.Key;
				dbParameter.Value = parameter.Value;
				command.Parameters.Add(dbParameter);
			}

			TraceSource.TraceEvent(TraceEventType.Verbose, 0, sql.Text);
			// SQL text given as a RawCommand is reported as a CommandString; any other builder is
			// reported as a QueryBuilderCommand. The event is raised after the parameters are set
			// and before the caller runs the command.
			this.CommandCreation?.Invoke(this, new CommandCreationEventArgs(query is RawCommand raw ? new CommandString(raw.Sql) : (object)new QueryBuilderCommand(query), command));
			return command;
		}

		private ConnectionHandle GetConnection()
		{
			// The pool itself reports only releases, so the change in the free count is raised
			// here when a connection is taken.
			var handle = this.pool.Get();
			this.FreeConnectionCountChangedEvent?.Invoke(this, EventArgs.Empty);
			return handle;
		}

		#endregion

		#region Static access to Current

		/// <summary>
		/// Each Sql* member uses Current at the time of the call, so it acts on whichever handler
		/// was set as Current last.
		/// </summary>
		public static long SqlExecuteNonQuery(IQueryBuilder query) => Current.ExecuteNonQuery(query);

		public static long SqlExecuteNonQuery(string sql) => Current.ExecuteNonQuery(sql);

		public static T SqlExecuteScalar<T>(IQueryBuilder query) => Current.ExecuteScalar<T>(query);

		public static T SqlExecuteScalar<T>(string sql) => Current.ExecuteScalar<T>(sql);

		public static void SqlExecuteReader(IQueryBuilder query, Action<DbDataReader> read) => Current.ExecuteReader(query, read);

		public static void SqlExecuteReader(string sql, Action<DbDataReader> read) => Current.ExecuteReader(sql, read);

		public static TResult SqlExecuteReader<TResult>(IQueryBuilder query, Func<DbDataReader, TResult> read) => Current.ExecuteReader(query, read);

		public static TResult SqlExecuteReader<TResult>(string sql, Func<DbDataReader, TResult> read) => Current.ExecuteReader(sql, read);

		public static T SqlExecuteMapSingle<T>(IQueryBuilder query) where T : IMappable, new() => Current.ExecuteMapSingle<T>(query);

		public static T SqlExecuteMapSingle<T>(string sql) where T : IMappable, new() => Current.ExecuteMapSingle<T>(sql);

		public static List<T> SqlExecuteMapAll<T>(IQueryBuilder query) where T : IMappable, new() => Current.ExecuteMapAll<T>(query);

		public static TList SqlExecuteMapAll<TList, T>(IQueryBuilder query) where TList : ICollection<T>, new() where T : IMappable, new() => Current.ExecuteMapAll<TList, T>(query);

		public static void SqlExecuteMap<T>(IQueryBuilder query, Func<T, bool> onItem) where T : IMappable, new() => Current.ExecuteMap(query, onItem);

		public static TList SqlExecuteMap<TList, T>(IQueryBuilder query, Func<T, bool> onItem) where TList : ICollection<T>, new() where T : IMappable, new() => Current.ExecuteMap<TList, T>(query, onItem);

		public static void SqlUseTransaction(Action<ConnectionTransaction> action, IsolationLevel isolationLevel = IsolationLevel.Unspecified, bool throwException = true)
			=> Current.UseTransaction(action, isolationLevel, throwException);

		public static ConnectionTransaction SqlUseTransaction(IsolationLevel isolationLevel = IsolationLevel.Unspecified) => Current.UseTransaction(isolationLevel);

		#endregion
	}

	/// <summary>
	/// The handler for one ADO.NET provider; the program's handler gives the connection settings.
	/// </summary>
	public abstract class ConnectionHandler<TConnection, TCommand, TReader, TTransaction, TConnectionStringBuilder> : ConnectionHandler
		where TConnection : DbConnection, new()
		where TCommand : DbCommand
		where TReader : DbDataReader
		where TTransaction : DbTransaction
		where TConnectionStringBuilder : DbConnectionStringBuilder
	{
		protected ConnectionHandler(bool setAsCurrent) : base(setAsCurrent)
		{
		}

		/// <summary>
		/// Adds no members: Commit and Rollback come from ConnectionTransaction and the Execute
		/// members from CommandExecutorBase. It exists so the cast in the typed SqlUseTransaction
		/// finds the interface.
		/// </summary>
		private sealed class TypedTransaction : ConnectionTransaction, ITransactionCommandExecutor<TConnection, TCommand, TReader, TTransaction>
		{
			public TypedTransaction(ConnectionHandler handler, IsolationLevel isolationLevel) : base(handler, isolationLevel)
			{
			}
		}

		protected abstract TConnectionStringBuilder GetConnectionStringBuilder();

		protected override ConnectionTransaction CreateTransaction(IsolationLevel isolationLevel) => new TypedTransaction(this, isolationLevel);

		/// <summary>
		/// <see cref="ConnectionHandler.UseTransaction(Action{ConnectionTransaction}, IsolationLevel, bool)"/>
		/// on <see cref="ConnectionHandler.Current"/>, for actions on the provider's transaction type.
		/// </summary>
		public static void SqlUseTransaction(Action<ITransactionCommandExecutor<TConnection, TCommand, TReader, TTransaction>> action, IsolationLevel isolationLevel = IsolationLevel.Unspecified, bool throwException = true)
			=> Current.UseTransaction(transaction => action((ITransactionCommandExecutor<TConnection, TCommand, TReader, TTransaction>)transaction), isolationLevel, throwException);

		/// <summary>
		/// Opens <see cref="ConnectionHandler.ConnectionCount"/> connections; onCreated gets the
		/// number and the connection of each.
		/// </summary>
		public void Connect(Action<int, TConnection> onCreated = null)
		{
			// Read once, so every pooled connection gets the same connection string.
			var connectionString = this.GetConnectionStringBuilder().ConnectionString;
			// The factory makes each connection as a TConnection, which is what lets onCreated
			// receive them cast back to that type.
			this.Open(() => new TConnection { ConnectionString = connectionString }, (i, connection) => onCreated?.Invoke(i, (TConnection)connection));
		}
	}
}
