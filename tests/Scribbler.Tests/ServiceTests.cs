/*
 * Runs BookService against a fresh sample book from TestBase and checks both the in-memory trees
 * and a reload from the database. Each test calls Load, which builds a new book and view model.
 * ApiServer is a class fixture: xUnit creates it once for the class, starts a Python server on
 * port 5081 and waits until it accepts connections. After the class it kills that process. The
 * chart test's OpenChart replies come from that server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using AtomicBiz;
using AtomicBiz.View_Models;
using AtomicConst;
using AtomicService;
using DocumentFormat.OpenXml.Packaging;
using Xunit;

namespace Scribbler.Tests
{
    /// <summary>
    /// The web API stand-in of stubs/api-server, on the port of the tests' App.config.
    /// </summary>
    public sealed class ApiServer : IDisposable
    {
        /// <summary>
        /// Kept so that Dispose can end the server.
        /// </summary>
        private readonly Process _process;

        public ApiServer()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries to the first folder holding "stubs". TrimEnd matters
            // because BaseDirectory ends in a separator: "/a/bin/" trims to "/a/bin", whose
            // directory name is "/a". If no ancestor has "stubs", GetDirectoryName returns null at
            // the root and the next Path.Combine throws.
            while (!Directory.Exists(Path.Combine(folder, "stubs")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd('/'));
            }

            _process = Process.Start(new ProcessStartInfo("python3", "server.py --port 5081 --latest-version 6.5")
            {
                WorkingDirectory = Path.Combine(folder, "stubs", "api-server"),
                UseShellExecute = false,
                RedirectStandardError = true
            });
            // Polls up to 100 times, 100 ms apart, for about ten seconds. If the port never opens,
            // the constructor still returns.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", 5081).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            _process.Kill();
            // Waits until the process has really ended before disposal finishes.
            _process.WaitForExit();
        }
    }

    public class ServiceTests : TestBase, IClassFixture<ApiServer>
    {
        /// <summary>
        /// xUnit makes a new class instance per test, so each test gets its own service.
        /// </summary>
        private readonly BookService _service = new BookService();

        private ScribblerViewModel Load()
        {
            SampleBook();
            return _service.LoadViewModel();
        }

        [Fact]
        public void DeleteTakesTheItemsChildrenFromListDatabaseAndDisk()
        {
            var model = Load();
            var chapter = model.ContentTree.Single(i => i.ID == 4);
            // The expected order is 5, 7, 6: note 7 sits under scene 5 and is listed right after
            // it, before scene 6.
            Assert.Equal(new[] { 5, 7, 6 }, _service.GetChildItems(chapter, model.ContentTree).Select(i => i.ID));
            Assert.True(_service.DeleteItem(chapter, model.ContentTree));
            // Only item 1, the parent that the sample rows hang from, is left in the list and in
            // the database.
            Assert.Equal(new[] { 1 }, model.ContentTree.Select(i => i.ID));
            Assert.Equal(new[] { 1 }, _service.LoadViewModel().ContentTree.Select(i => i.ID));
            Assert.False(File.Exists(Book.GetInstance().DocumentsFolder + "\\5.rtf"));
        }

        [Fact]
        public void ChangeOfParentAndPositionsSurviveAReload()
        {
            var model = Load();
            var scene = model.ContentTree.Single(i => i.ID == 6);
            // The move is applied to the model first, and ChangeParent then gets the id, new
            // parent and section. The reload check on item 4 shows that positions set only in the
            // model are saved too.
            scene.ParentId = 1;
            scene.TreePosition = 0;
            model.ContentTree.Single(i => i.ID == 4).TreePosition = 1;
            _service.ChangeParent(6, 1, ItemSection.Manuscript);
            var reloaded = _service.LoadViewModel().ContentTree;
            Assert.Equal(1, reloaded.Single(i => i.ID == 6).ParentId);
            Assert.Equal(1, reloaded.Single(i => i.ID == 4).TreePosition);
        }

        [Fact]
        public void RecentlyOpenedKeepsTheLatestFirstAndIsSaved()
        {
            var model = Load();
            var five = model.ContentTree.Single(i => i.ID == 5);
            var six = model.ContentTree.Single(i => i.ID == 6);
            // Opens 5, 6, then 5 again, then opens and closes fragment 8. Reopening 5 moves it to
            // the front without a duplicate, and closing 8 drops it, so the reloaded list is 5, 6.
            _service.UpdateRecentlyOpened(model.RecentTree, five, AtomicAction.Open);
            _service.UpdateRecentlyOpened(model.RecentTree, six, AtomicAction.Open);
            _service.UpdateRecentlyOpened(model.RecentTree, five, AtomicAction.Open);
            _service.UpdateRecentlyOpened(model.RecentTree, model.FragmentsTree.Single(i => i.ID == 8), AtomicAction.Open);
            _service.UpdateRecentlyOpened(model.RecentTree, model.FragmentsTree.Single(i => i.ID == 8), AtomicAction.Close);
            _service.UpdateRecentlyOpened(model.RecentTree);
            Assert.Equal(new[] { 5, 6 }, _service.LoadViewModel().RecentTree.Select(i => i.ID));
        }

        [Fact]
        public void TotalsCountTheScenesOfATree()
        {
            var model = Load();
            // Scenes 5 and 6 give 3 + 2 = 5 words. Leaving note 7 out gives the same character
            // count, so notes are not counted. Fragment scene 8 gives 1 word.
            var content = _service.GetTotalWordCount(model.ContentTree);
            Assert.Equal(5, content.WordCount);
            Assert.Equal(_service.GetTotalWordCount(model.ContentTree.Where(i => i.ID != 7).ToList()).CharacterCount, content.CharacterCount);
            Assert.Equal(1, _service.GetTotalWordCount(model.FragmentsTree).WordCount);
        }

        [Fact]
        public void BackupZipsTheBookButItsLock()
        {
            Load();
            var book = Book.GetInstance();
            // The lock file exists during the backup so the test can check it is left out of the
            // zip. The finally block removes it even when an assert fails.
            LockFile.OpenLockFile(book.BookFolder);
            try
            {
                string folder = NewFolder();
                _service.BackupTo(folder, false, false);
                using (var zip = ZipFile.OpenRead(Directory.GetFiles(folder, "book *.zip").Single()))
                {
                    var names = zip.Entries.Select(e => e.FullName).ToList();
                    Assert.Contains("Documents/5.rtf", names);
                    Assert.Contains(".atomic/atomic.meta", names);
                    Assert.Contains("atomic.scribbler", names);
                    Assert.DoesNotContain(LockFile.FileName, names);
                }
            }
            finally
            {
                LockFile.DeleteLockFile();
            }
        }

        [Fact]
        public void ExportWritesTheScenesInOrderInEachFormat()
        {
            var model = Load();
            // Scene 6 gets RTF unicode escapes and escaped braces. Every format must turn them
            // into curly quotes and literal braces.
            WriteDocument(6, "\\u8220?four\\u8221? \\{five\\}");
            // Scenes are passed as 6 then 5, and each export keeps that order rather than tree
            // order.
            var scenes = new[] { 6, 5 }.Select(id => model.ContentTree.Single(i => i.ID == id)).ToList();
            string folder = NewFolder();
            foreach (var extension in new[] { ".txt", ".rtf", ".doc", ".docx", ".odt" })
            {
                _service.SingleDocumentExport(Path.Combine(folder, "book" + extension), scenes);
            }

            Assert.Equal(new[] { "“four” {five}", "one two three" }, File.ReadAllLines(Path.Combine(folder, "book.txt")));
            Assert.Equal("“four” {five}\none two three", BookService.DocumentText(Path.Combine(folder, "book.rtf")));
            Assert.Equal("“four” {five}\none two three", BookService.DocumentText(Path.Combine(folder, "book.doc")));
            using (var docx = WordprocessingDocument.Open(Path.Combine(folder, "book.docx"), false))
            {
                Assert.Equal(new[] { "“four” {five}", "one two three" }, docx.MainDocumentPart.Document.Body.ChildElements.Select(p => p.InnerText));
            }

            using (var odt = ZipFile.OpenRead(Path.Combine(folder, "book.odt")))
            {
                // An ODF package must store mimetype as its first entry.
                Assert.Equal("mimetype", odt.Entries[0].FullName);
                string content = new StreamReader(odt.GetEntry("content.xml").Open()).ReadToEnd();
                Assert.True(content.IndexOf("“four” {five}") < content.IndexOf("one two three"));
            }
        }

        [Fact]
        public void DailyStatsAreKeptPerDayNewestFirstAndLinked()
        {
            var model = Load();
            // Day one counts 3 + 2 = 5 content words. After scene 6 is rewritten with four words,
            // day two counts 3 + 4 = 7. Day two's count is computed on a separate thread, joined
            // before reading.
            _service.SetDailyWordCounts(model.ContentTree, model.FragmentsTree, "2026-01-01");
            WriteDocument(6, "four five six seven");
            var worker = new Thread(() => _service.SetDailyWordCounts(model.ContentTree, model.FragmentsTree, "2026-01-02"));
            worker.Start();
            worker.Join();
            var days = _service.GetDailyStats();
            Assert.Equal(new[] { new DateTime(2026, 1, 2), new DateTime(2026, 1, 1) }, days.Select(d => d.Date));
            // Each day links to the older day before it, and the oldest day has no previous day.
            Assert.Same(days[1], days[0].PreviousDay);
            Assert.Null(days[1].PreviousDay);
            Assert.Equal(new long[] { 7, 5 }, days.Select(d => d.DocWordCount));
            // The words written that day: 7 − 5 = 2.
            Assert.Equal(2, days[0].WordCountInt);
        }

        [Fact]
        public void ChartsAreMadeOncePerMonthAndCheckedByTheApi()
        {
            Load();
            // No chart exists until GetCurrentChart first makes one. The second call returns the
            // same chart, so only one is stored.
            Assert.False(_service.ActiveChartsExist());
            var chart = _service.GetCurrentChart();
            Assert.Equal(chart.UniqueId, _service.GetCurrentChart().UniqueId);
            Assert.Single(_service.GetAllCharts());
            // Records a day of counts, with no fragments, before the chart is sent. The accepted
            // reply's message is expected to mention "1 days".
            _service.SetDailyWordCounts(_service.LoadViewModel().ContentTree, new System.Collections.Generic.List<TreeItemViewModel>(), string.Empty);

            var accepted = _service.OpenChart(chart);
            Assert.Equal(200, accepted.Status);
            Assert.Contains("1 days", accepted.Message);

            // A UniqueId of a single space must be refused with status 400 and a message naming
            // the field.
            var refused = _service.OpenChart(new ChartViewModel { UniqueId = " ", Year = 2026, Month = 1 });
            Assert.Equal(400, refused.Status);
            Assert.Contains("UniqueId", refused.Message);
        }
    }
}
