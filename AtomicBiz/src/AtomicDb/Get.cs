/*
 * Reads rows from the open book's database through Db.Query and Db.Scalar and shapes them into
 * view models; each call opens its own connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AtomicBiz.View_Models;
using AtomicConst;
using Microsoft.Data.Sqlite;

namespace AtomicDb
{
    /// <summary>
    /// Reads of the open book's database.
    /// </summary>
    public static class Get
    {
        private const string ItemColumns = "id, parent_id, item_type, item_section, caption, tree_position, tree_open, file_extension";

        /// <summary>
        /// Reads by ordinal, so the order of ItemColumns must match the indexes used here.
        /// </summary>
        private static TreeItemViewModel ReadItem(SqliteDataReader r)
        {
            return new TreeItemViewModel
            {
                ID = r.GetInt32(0),
                ParentId = r.GetInt32(1),
                ItemType = (ItemType)r.GetInt32(2),
                ItemSection = (ItemSection)r.GetInt32(3),
                Caption = r.GetString(4),
                TreePosition = r.GetInt32(5),
                TreeOpen = r.GetInt32(6) != 0,
                FileExtension = r.GetString(7)
            };
        }

        public static FileType DocumentType(int id)
        {
            // No matching row gives null, read as 0, which is FileType.RichText.
            return (FileType)Convert.ToInt32(Db.Scalar("SELECT document_type FROM items WHERE id = @p0", id) ?? 0);
        }

        public static string FileExtension(int id)
        {
            // A missing row gives null, returned as an empty string.
            return (string)Db.Scalar("SELECT file_extension FROM items WHERE id = @p0", id) ?? string.Empty;
        }

        /// <summary>
        /// Null when no item has this id.
        /// </summary>
        public static TreeItemViewModel ItemDetails(int id)
        {
            return Db.Query("SELECT " + ItemColumns + " FROM items WHERE id = @p0", ReadItem, id).FirstOrDefault();
        }

        public static List<TreeItemViewModel> Items()
        {
            // Rows come sorted by tree_position, with id breaking ties, so siblings keep a stable
            // order.
            return Db.Query("SELECT " + ItemColumns + " FROM items ORDER BY tree_position, id", ReadItem);
        }

        public static List<int> RecentlyOpened()
        {
            // Only ids are returned, in saved position order starting at 0.
            return Db.Query("SELECT item_id FROM recently_opened ORDER BY position", r => r.GetInt32(0));
        }

        /// <summary>
        /// Newest day first.
        /// </summary>
        public static List<DailyStatsViewModel> DailyStats()
        {
            // Days are sorted as text, which matches date order for days stored in the yyyy-MM-dd
            // form.
            return Db.Query("SELECT day, doc_word_count, fragments_word_count FROM daily_stats ORDER BY day DESC",
                r => new DailyStatsViewModel { Date = DateTime.Parse(r.GetString(0)), DocWordCount = r.GetInt64(1), FragmentsWordCount = r.GetInt64(2) });
        }

        public static List<ChartViewModel> Charts()
        {
            // Newest year first, then newest month within it.
            return Db.Query("SELECT unique_id, year, month FROM charts ORDER BY year DESC, month DESC",
                r => new ChartViewModel { UniqueId = r.GetString(0), Year = r.GetInt32(1), Month = r.GetInt32(2) });
        }
    }
}
