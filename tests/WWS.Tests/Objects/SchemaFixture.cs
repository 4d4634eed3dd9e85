using System;
using System.IO;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using MySqlConnector;
using Xunit;

namespace WWS.Tests.Objects
{
    /// <summary>
    /// A handler on its own database, which is not made the current one, so the data tests keep
    /// theirs.
    /// </summary>
    public sealed class SchemaHandler : de.BrileTia.Data.MySqlConnector.MySqlHandler
    {
        private readonly MySqlConnectionStringBuilder builder;

        public SchemaHandler(MySqlConnectionStringBuilder builder) : base(false)
        {
            this.builder = builder;
        }

        protected override MySqlConnectionStringBuilder GetConnectionStringBuilder() => new MySqlConnectionStringBuilder(builder.ConnectionString);
    }

    /// <summary>
    /// A fresh database named as the test database with _schema (next to it) with the program's
    /// schema.sql.
    /// </summary>
    public sealed class SchemaFixture : IDisposable
    {
        public SchemaFixture()
        {
            var builder = new MySqlConnectionStringBuilder(Environment.GetEnvironmentVariable("WWS_TEST_CONNECTION") ?? "Server=127.0.0.1;Port=3306;User ID=wws;Password=wws;Database=wws_test");
            var databaseName = builder.Database + "_schema";
            builder.Database = "";
            using (var connection = new MySqlConnection(builder.ConnectionString))
            {
                connection.Open();
                Run(connection, $"DROP DATABASE IF EXISTS {databaseName}; CREATE DATABASE {databaseName} CHARACTER SET utf8mb4");
                connection.ChangeDatabase(databaseName);
                Run(connection, File.ReadAllText(SchemaFile));
            }

            builder.Database = databaseName;
            Handler = new SchemaHandler(builder);
            Handler.Connect();
        }

        public SchemaHandler Handler { get; }

        public static string SchemaFile
        {
            get
            {
                for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
                {
                    var file = Path.Combine(dir.FullName, "011_deBrileTiaWELDELIOWWS", "sql", "schema.sql");
                    if (File.Exists(file))
                        return file;
                }
                throw new FileNotFoundException("schema.sql not found above " + AppDomain.CurrentDomain.BaseDirectory);
            }
        }

        /// <summary>
        /// The row of the item's primary key from the view of its table (v + table) when there is
        /// one, else from the table.
        /// </summary>
        public T Load<T>(IMappable item, bool fromView = true) where T : IMappable, new()
        {
            var where = new AndWhere();
            foreach (var key in item.GetPrimaryValues())
                where.Add(new FieldValueComparer(key.Key, Operator.Equal, key.Value));
            return Handler.ExecuteMapSingle<T>(new SelectBuilder
            {
                Fields = Field.All,
                From = new TableName((fromView ? "v" : "") + item.GetTableName()),
                Where = where
            });
        }

        public void Dispose() => Handler.Dispose();

        private static void Run(MySqlConnection connection, string sql)
        {
            using (var command = new MySqlCommand(sql, connection))
                command.ExecuteNonQuery();
        }
    }

    [CollectionDefinition("Schema")]
    public class SchemaCollection : ICollectionFixture<SchemaFixture> { }
}
