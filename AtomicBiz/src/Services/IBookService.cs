/*
 * Declares the book operations that BookService implements: loading the tree view model, moving
 * and deleting items, keeping the recent list, word counts, backup, export, daily statistics and
 * monthly charts.
 */
using System.Collections.Generic;
using Atomic.Api.Stats;
using AtomicBiz.View_Models;
using AtomicConst;

namespace AtomicService.Interface
{
    public interface IBookService
    {
        ScribblerViewModel LoadViewModel();
        List<TreeItemViewModel> GetChildItems(TreeItemViewModel item, List<TreeItemViewModel> items);
        bool DeleteItem(TreeItemViewModel item, List<TreeItemViewModel> items);
        string GetFileName(TreeItemViewModel item);
        void ChangeParent(int id, int parentId, ItemSection section);
        /// <summary>
        /// This overload changes only the given list; the one-argument overload saves it.
        /// </summary>
        void UpdateRecentlyOpened(List<TreeItemViewModel> recent, TreeItemViewModel item, AtomicAction action);
        void UpdateRecentlyOpened(List<TreeItemViewModel> recent);
        InformationModel GetTotalWordCount(List<TreeItemViewModel> items);
        void BackupTo(string folder, bool automatic, bool quiet);
        void SingleDocumentExport(string file, List<TreeItemViewModel> scenes);
        void SetDailyWordCounts(List<TreeItemViewModel> content, List<TreeItemViewModel> fragments, string day);
        List<DailyStatsViewModel> GetDailyStats();
        ChartViewModel GetCurrentChart();
        List<ChartViewModel> GetAllCharts();
        bool ActiveChartsExist();
        ChartsResponse OpenChart(ChartViewModel chart);
    }
}
