namespace ZendaRa
{
    using System.IO;
    using Mono.Data.Sqlite;
    using UnityEngine;

    /// <summary>
    /// The game's SQLite database. A missing file is created from the Resources SQL script
    /// "Database". Values go in as parameters; table names and conditions are used as given.
    /// </summary>
    public class DbAccess
    {
        private SqliteConnection connection;

        public string FilePath { get; private set; }

        public DbAccess(string filePath)
        {
            FilePath = filePath;
            bool created = !File.Exists(filePath);
            connection = new SqliteConnection("Data Source=" + filePath);
            connection.Open();
            if (created)
            {
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = Resources.Load<TextAsset>("Database").text;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// SELECT * FROM table, followed by tail (e.g. " where id=1").
        /// </summary>
        public SqliteDataReader ReadFullTable(string tableName, string tail)
        {
            // The command is left to the reader, which outlives this call.
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT * FROM " + tableName + tail;
            return command.ExecuteReader();
        }

        /// <summary>
        /// Sets cols to values in the rows matching condition (e.g. " id=1"); returns the rows changed.
        /// </summary>
        public int UpdateInto(string tableName, string[] cols, int[] values, string condition)
        {
            return Update(tableName, cols, values, condition);
        }

        public int UpdateInto(string tableName, string[] cols, string[] values, string condition)
        {
            return Update(tableName, cols, values, condition);
        }

        public SqliteDataReader InsertIntoSpecific(string tableName, string[] cols, string[] values)
        {
            SqliteCommand command = connection.CreateCommand();
            string marks = string.Empty;
            for (int i = 0; i < values.Length; i++)
            {
                marks += (i == 0 ? "@p" : ", @p") + i;
                command.Parameters.AddWithValue("@p" + i, values[i]);
            }
            command.CommandText = "INSERT INTO " + tableName + " (" + string.Join(", ", cols) + ") VALUES (" + marks + ")";
            return command.ExecuteReader();
        }

        private int Update<T>(string tableName, string[] cols, T[] values, string condition)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                string sets = string.Empty;
                for (int i = 0; i < cols.Length; i++)
                {
                    sets += (i == 0 ? "" : ", ") + cols[i] + "=@p" + i;
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                command.CommandText = "UPDATE " + tableName + " SET " + sets + " WHERE" + condition;
                return command.ExecuteNonQuery();
            }
        }
    }
}
