/*
 * Wraps one named query from an ICommandTest instance as a runnable test. Its command type comes
 * from the builder's class. Test records success, error and a message on the object itself, so the
 * results are only meaningful after it has run.
 */
using de.BrileTia.Core;
using System;
using System.Collections.Generic;
using de.BrileTia.Data.SQL.Builder;

namespace de.BrileTia.WELDELIO.WWS.Testing
{
    sealed class QueryTestCommand : ITestCommand
    {
        private readonly ICommandTest instance;
        private KeyValuePair<string, IQueryBuilder> query;

        public QueryTestCommand(KeyValuePair<string, IQueryBuilder> query, ICommandTest instance)
        {
            this.query = query;
            this.instance = instance;
            // The first matching builder check decides the type; any other query object is Other.
            if (query.Value is SelectBuilder)
                this.Type = CommandType.Select;
            else if (query.Value is UpdateBuilder)
                this.Type = CommandType.Update;
            else if (query.Value is DeleteBuilder)
                this.Type = CommandType.Delete;
            else if (query.Value is InsertIntoBuilder)
                this.Type = CommandType.Insert;
            else if (query.Value is RawCommand)
                this.Type = CommandType.Raw;
            else
                this.Type = CommandType.Other;
        }

        public string CommandString => query.Value.ToString();

        public Exception Error { get; private set; }

        public string Message { get; private set; }

        public string Name => query.Key;

        public Type SourceType => instance.GetType();

        public bool Success { get; private set; }

        public CommandType Type { get; }

        /// <summary>
        /// On success the message is the elapsed wall-clock time rounded to two decimals, for
        /// example 12.3456 ms becomes "12.35ms". The number is formatted with the current culture,
        /// so the decimal separator can be a comma. Each call overwrites the earlier result.
        /// </summary>
        public void Test()
        {
            try
            {
                var time = DateTime.Now;
                MySqlHandler.Test(query.Value);
                Success = true;
                Error = null;
                Message = Math.Round((DateTime.Now - time).TotalMilliseconds, 2).ToString() + "ms";
            }
            catch (Exception ex)
            {
                Success = false;
                Error = ex;
                Message = ex.ToString();
            }
        }
    }
}
