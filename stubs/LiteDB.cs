// Replacement for the platform's SQL wrapper (VALRELIO.Services.GSqlWraper.LiteDB), with only the
// members the service calls. It runs the SQL as given on a SQLite database through
// Mono.Data.Sqlite; the connection string is the appSettings value "LiteDB".
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;

namespace VALRELIO.Services.GSqlWraper
{
    public class LiteDBParameters
    {
        private readonly SqliteCommand _command;

        internal LiteDBParameters(SqliteCommand command)
        {
            _command = command;
        }

        /// <summary>
        /// The name is given without its ':' prefix, as the SQL's ":NAME" placeholder binds it.
        /// </summary>
        public void AddWithValue(string name, DbType type, object value)
        {
            SqliteParameter parameter = new SqliteParameter(name, type);
            parameter.Value = value;
            _command.Parameters.Add(parameter);
        }
    }

    public static class LiteDB
    {
        // Read once: ASP.NET restarts the application when web.config changes.
        private static readonly string _connectionString = ConfigurationManager.AppSettings["LiteDB"];

        private static T _execute<T>(string sql, Action<LiteDBParameters> parameters, Func<SqliteCommand, T> run)
        {
            using (SqliteConnection connection = new SqliteConnection(_connectionString))
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                if (parameters != null)
                {
                    parameters(new LiteDBParameters(command));
                }
                connection.Open();
                return run(command);
            }
        }

        /// <summary>
        /// Runs every ';'-separated statement of the batch and returns the rows they changed.
        /// </summary>
        public static int ExecuteNonQuery(string sql, Action<LiteDBParameters> parameters)
        {
            return _execute(sql, parameters, command => command.ExecuteNonQuery());
        }

        public static List<T> ExecuteAndGetInstanceList<T>(string sql, Action<IDataReader, T> fill,
                                                           Action<LiteDBParameters> parameters = null) where T : new()
        {
            return _execute(sql, parameters, command =>
            {
                List<T> list = new List<T>();
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        T item = new T();
                        fill(reader, item);
                        list.Add(item);
                    }
                }
                return list;
            });
        }

        /// <summary>
        /// The first row, or null when no row matches.
        /// </summary>
        public static T ExecuteAndGetInstance<T>(string sql, Action<IDataReader, T> fill,
                                                 Action<LiteDBParameters> parameters) where T : class, new()
        {
            List<T> list = ExecuteAndGetInstanceList(sql, fill, parameters);
            return list.Count > 0 ? list[0] : null;
        }
    }
}
