/*
 * Opens a fresh SQLite connection to the current book's database for every call, preparing the
 * schema and section roots the first time this process opens that file. Execute, Scalar and Query
 * each run one command, bind positional values as @p0, @p1 and so on, and dispose the connection
 * when done, so no connection is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AtomicBiz;
using AtomicConst;
using Microsoft.Data.Sqlite;

namespace AtomicDb
{
    /// <summary>
    /// The open book's SQLite database, .atomic\atomic.meta. Its tables are made the first time a
    /// book's database is opened, with the three section roots when it holds no items.
    /// </summary>
    public static class Db
    {
        private const string Schema = @"
CREATE TABLE IF NOT EXISTS items (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    parent_id INTEGER NOT NULL DEFAULT 0,
    item_type INTEGER NOT NULL,
    item_section INTEGER NOT NULL,
    caption TEXT NOT NULL DEFAULT '',
    tree_position INTEGER NOT NULL DEFAULT 0,
    tree_open INTEGER NOT NULL DEFAULT 0,
    document_type INTEGER NOT NULL DEFAULT 0,
    file_extension TEXT NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS recently_opened (
    item_id INTEGER NOT NULL,
    position INTEGER NOT NULL);
CREATE TABLE IF NOT EXISTS daily_stats (
    day TEXT PRIMARY KEY,
    doc_word_count INTEGER NOT NULL,
    fragments_word_count INTEGER NOT NULL);
CREATE TABLE IF NOT EXISTS charts (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    unique_id TEXT NOT NULL,
    year INTEGER NOT NULL,
    month INTEGER NOT NULL);";

        private const string Roots = @"
INSERT INTO items (parent_id, item_type, item_section, caption, tree_open) VALUES
    (0, @p0, @p1, @p2, 1),
    (0, @p3, @p4, 'Fragments', 1),
    (0, @p3, @p5, 'Research', 1);";

        /// <summary>
        /// Database files this process has already prepared, keyed by the path as Book gives it;
        /// the lock in Open guards it.
        /// </summary>
        private static readonly HashSet<string> _ready = new HashSet<string>();

        private static SqliteConnection Open()
        {
            var book = Book.GetInstance();
            // SQLite opens the file itself, so the path gets this system's separators.
            string file = book.DbFile.Replace('\\', Path.DirectorySeparatorChar);
            // With pooling off, disposing the connection closes the file instead of keeping it for
            // reuse.
            var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString());
            connection.Open();
            lock (_ready)
            {
                // Add is true only for a path not yet in the set, so the schema and root check run
                // once per file per process.
                if (_ready.Add(book.DbFile))
                {
                    Command(connection, Schema).ExecuteNonQuery();
                    // Roots go only into an empty items table, so an existing book keeps its own.
                    if (Convert.ToInt64(Command(connection, "SELECT COUNT(*) FROM items").ExecuteScalar()) == 0)
                    {
                        // The caption is the book file's Name, or the book folder's last part when
                        // that is null or empty.
                        string name = book.AtomicFile?.Name;
                        Command(connection, Roots, (int)ItemType.Book, (int)ItemSection.Manuscript,
                            string.IsNullOrEmpty(name) ? Path.GetFileName(book.BookFolder) : name,
                            (int)ItemType.System, (int)ItemSection.Fragment, (int)ItemSection.Research).ExecuteNonQuery();
                    }
                }
            }

            return connection;
        }

        private static SqliteCommand Command(SqliteConnection connection, string sql, params object[] values)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                // Value i binds to @pi, with null sent as SQL NULL; a statement may use one name
                // more than once.
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }

            return command;
        }

        public static int Execute(string sql, params object[] values)
        {
            using (var connection = Open())
            {
                return Command(connection, sql, values).ExecuteNonQuery();
            }
        }

        public static object Scalar(string sql, params object[] values)
        {
            using (var connection = Open())
            {
                return Command(connection, sql, values).ExecuteScalar();
            }
        }

        public static List<T> Query<T>(string sql, Func<SqliteDataReader, T> read, params object[] values)
        {
            var rows = new List<T>();
            using (var connection = Open())
            using (var reader = Command(connection, sql, values).ExecuteReader())
            {
                while (reader.Read())
                {
                    rows.Add(read(reader));
                }
            }

            return rows;
        }
    }
}
