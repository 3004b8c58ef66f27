/*
 * Writes to the open book's tables through Db.Execute, with one connection per statement.
 */
using System.Collections.Generic;
using AtomicBiz.View_Models;

namespace AtomicDb
{
    /// <summary>
    /// Writes to the open book's database.
    /// </summary>
    public static class Set
    {
        public static void DeleteItem(int id)
        {
            // Removes the item's row and its entry in the recent list in one call, so the list
            // does not keep an id with no item.
            Db.Execute("DELETE FROM items WHERE id = @p0; DELETE FROM recently_opened WHERE item_id = @p0", id);
        }

        public static void Parent(int id, int parentId)
        {
            // The values are passed in the order of their @p names, parentId first.
            Db.Execute("UPDATE items SET parent_id = @p0 WHERE id = @p1", parentId, id);
        }

        public static void TreePosition(int id, int position)
        {
            Db.Execute("UPDATE items SET tree_position = @p0 WHERE id = @p1", position, id);
        }

        public static void RecentlyOpened(List<int> ids)
        {
            // The whole list is replaced; each id is stored with its list index as position, which
            // Get.RecentlyOpened sorts by.
            Db.Execute("DELETE FROM recently_opened");
            for (int i = 0; i < ids.Count; i++)
            {
                Db.Execute("INSERT INTO recently_opened (item_id, position) VALUES (@p0, @p1)", ids[i], i);
            }
        }

        public static void DailyWordCounts(string day, long docWordCount, long fragmentsWordCount)
        {
            // day is the primary key, so a second write for the same day replaces the first.
            Db.Execute("INSERT OR REPLACE INTO daily_stats (day, doc_word_count, fragments_word_count) VALUES (@p0, @p1, @p2)",
                day, docWordCount, fragmentsWordCount);
        }

        public static void AddChart(ChartViewModel chart)
        {
            Db.Execute("INSERT INTO charts (unique_id, year, month) VALUES (@p0, @p1, @p2)", chart.UniqueId, chart.Year, chart.Month);
        }
    }
}
