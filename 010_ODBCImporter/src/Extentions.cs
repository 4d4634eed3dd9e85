/*
 * Helpers that turn values and mappable objects into SQL value strings and write single objects to
 * the database through the MySQL connection handler. `InsertOrUpdate` uses the object's ID to
 * choose between a plain insert and an insert-or-update.
 */
using de.BrileTia.Core;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using System;
using System.Collections.Generic;
using SqlHandler = de.BrileTia.Data.ConnectionHandler<MySqlConnector.MySqlConnection, MySqlConnector.MySqlCommand, MySqlConnector.MySqlDataReader, MySqlConnector.MySqlTransaction, MySqlConnector.MySqlConnectionStringBuilder>;

namespace ODBCImporter
{
    static class Extentions
    {
        /// <summary>
        /// Formats a value as an SQL literal after converting it to `T`, escaping quotes by
        /// doubling them.
        /// </summary>
        public static string ChangeTypeToSqlString<T>(this object value)
        {
            if (typeof(T) == typeof(string))
            {
                // For string targets the value is only stringified, so a null value becomes a null
                // string rather than being converted.
                return (value?.ToString()).ToSQLValueString(StringEscapeOptions.UseDoubleSigs);
            }
            return value.ChangeType<T>().ToSQLValueString(StringEscapeOptions.UseDoubleSigs);
        }

        /// <summary>
        /// An ID of 0 marks an object not yet stored. Always returns true on that path. Otherwise
        /// returns whether the statement reported a nonzero result.
        /// </summary>
        public static bool InsertOrUpdate<T>(this T item) where T : MappableObjectID
        {
            if (item.ID == 0)
            {
                // The value returned by the insert is stored back as the object's ID, so later
                // calls take the update path.
                item.ID = SqlHandler.SqlExecuteNonQuery(item.ToInsertBuilder(false));
                return true;
            }
            else
            {
                // The change stamp is set only on the update path, before the statement is built,
                // so it is written with the row.
                if (item is ICreateChangeInfo itemCC)
                {
                    itemCC.GeaendertVonMitarbeiter = Program.ImportUser.ID;
                    itemCC.GeaendertAm = DateTime.Now;
                }
                return SqlHandler.SqlExecuteNonQuery(item.ToInsertIntoOnDuplicateKeyUpdateBuilder()) != 0;
            }
        }

        /// <summary>
        /// Primary key values are included only when `includePrimary` is true. The list follows the
        /// order that `GetValues` yields.
        /// </summary>
        public static List<string> ToValueStringList(this MappableWWSObject obj, bool includePrimary)
        {
            var ret = new List<string>();
            foreach (var kp in obj.GetValues(includePrimary))
            {
                ret.Add(kp.Value.ToSQLValueString(StringEscapeOptions.UseDoubleSigs));
            }
            return ret;
        }

    }
}
