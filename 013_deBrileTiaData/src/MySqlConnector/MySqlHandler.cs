using System.Data.Common;
using MySqlConnector;

namespace de.BrileTia.Data.MySqlConnector
{
	/// <summary>
	/// The connection handler for MySQL and MariaDB.
	/// </summary>
	public abstract class MySqlHandler : ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>
	{
		protected MySqlHandler(bool setAsCurrent) : base(setAsCurrent)
		{
		}

		/// <summary>
		/// The command must be a MySqlCommand; its LastInsertedId is the auto-increment ID of its
		/// last insert.
		/// </summary>
		protected override long GetLastInsertedId(DbCommand command) => ((MySqlCommand)command).LastInsertedId;
	}
}
