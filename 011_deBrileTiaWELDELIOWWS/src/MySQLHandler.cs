/*
 * Wraps the shared MySqlConnector handler with connection settings held in a SettingsDataBaseInfo.
 * The connection count and every connection string come from those settings. Static helpers run
 * mapped selects through the base class's static methods or its Current instance. Test executes a
 * built query only to check it: a writing query runs inside a transaction that is always rolled
 * back.
 */
using System;
using System.Data;
using de.BrileTia.Data;
using de.BrileTia.Data.MySqlConnector;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using MySqlConnector;

namespace de.BrileTia.WELDELIO.WWS
{
	#region Class: MySqlHandler

	public sealed class MySqlHandler : de.BrileTia.Data.MySqlConnector.MySqlHandler
	{
		#region Construction

		internal MySqlHandler(SettingsDataBaseInfo settings) : base(true)
		{
			DBSettings = settings;
		}

		#endregion

		#region Subtypes

		#endregion

		#region Properties

		/// <summary>
		/// Reads the count from the settings on each access, so it follows any later change to
		/// DBSettings.
		/// </summary>
		public override int ConnectionCount => DBSettings.ConnectionCount;
		public SettingsDataBaseInfo DBSettings { get; }

		#endregion

		#region Methods

		/// <summary>
		/// Fetches one row of T through the select built by MappableWWSObject. It throws instead of
		/// returning null, so a caller never gets an empty test item, and the message names the
		/// type and the query text.
		/// </summary>
		public static T SelectSingleForCommandTesting<T>() where T : MappableWWSObject, new()
		{
			SelectBuilder sbErst = MappableWWSObject.SelectSingleForCommandTesting<T>();
			T saveErst = SqlExecuteMapSingle<T>(sbErst);
			if(saveErst == null) throw new InvalidOperationException($"Kein Test Item wurde Abgerufen! Item Type: {typeof(T).FullName}; Query: {sbErst}");
			return saveErst;
		}

		public static T SqlExecuteMapSingleSelectAllFromMappable<T>(long id) where T : MappableObjectID, new()
		{
			// Goes through the Current handler, while ExecuteMapSingleSelectAllFromMappable below
			// uses this instance.
			return Current.ExecuteMapSingle<T>(MappableObjectID.CreateSelectFromMappable<T>(id));
		}

		public static void Test(IQueryBuilder builder)
		{
			// Only a literal true takes the transaction path; any other value runs the query
			// directly.
			if(builder.IsWritingQuery == true)
			{
				SqlUseTransaction(conntrans =>
								  {
									  try
									  {
										  conntrans.ExecuteNonQuery(builder.Build());
									  }
									  finally
									  {
										  // The rollback sits in finally, so the changes are
										  // discarded whether the statement succeeds or throws,
										  // and any exception still propagates.
										  conntrans.Rollback();
									  }
								  }
					, isolationLevel: IsolationLevel.Unspecified);
			}
			else
			{
				SqlExecuteNonQuery(builder.Build());
			}
		}

		public T ExecuteMapSingleSelectAllFromMappable<T>(long id) where T : MappableObjectID, new()
		{
			return ExecuteMapSingle<T>(MappableObjectID.CreateSelectFromMappable<T>(id));
		}

		protected override MySqlConnectionStringBuilder GetConnectionStringBuilder()
		{
			// SSL is either Required or None, with no middle mode. AllowZeroDateTime is set so the
			// connector accepts MySQL zero date values.
			return new MySqlConnectionStringBuilder
			{
				Server = DBSettings.Server,
				UserID = DBSettings.UserID,
				Password = DBSettings.Password,
				Database = DBSettings.Database,
				SslMode = DBSettings.RequireSSL ? MySqlSslMode.Required : MySqlSslMode.None,
				AllowZeroDateTime = true
			};
		}

		#endregion
	}

	#endregion
}
