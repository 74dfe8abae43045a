using System;
using System.Data;
using Microsoft.Data.Sqlite;

namespace BrariVan.Core.DataAccess
{
    /// <summary>
    /// A session on a SQLite database. Parameters are bound in order as @p0, @p1, ...
    /// </summary>
    public class DBSession : IDisposable
    {
        /// <summary>
        /// Opens a session.
        /// </summary>
        /// <param name="connectionString">The SQLite connection string.</param>
        public DBSession(string connectionString)
        {
            _connection = new SqliteConnection(connectionString);
            _connection.Open();
        }

        /// <summary>
        /// Runs a query and returns its rows.
        /// </summary>
        /// <param name="query">The SQL query.</param>
        /// <param name="parameters">The values of @p0, @p1, ...</param>
        public DataTable ExecuteQuery(string query, params object[] parameters)
        {
            using (SqliteCommand command = CreateCommand(query, parameters))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                DataTable table = new DataTable();
                table.Load(reader);
                return table;
            }
        }

        /// <summary>
        /// Runs a command and returns the number of rows it changed.
        /// </summary>
        /// <param name="commandText">The SQL command, one or more statements.</param>
        /// <param name="parameters">The values of @p0, @p1, ...</param>
        public int ExecuteCommand(string commandText, params object[] parameters)
        {
            using (SqliteCommand command = CreateCommand(commandText, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Closes the session.
        /// </summary>
        public void Dispose()
        {
            _connection.Dispose();
        }

        private SqliteCommand CreateCommand(string commandText, object[] parameters)
        {
            SqliteCommand command = _connection.CreateCommand();
            command.CommandText = commandText;
            for (int i = 0; i < parameters.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, parameters[i]);
            }
            return command;
        }

        private readonly SqliteConnection _connection;
    }
}
