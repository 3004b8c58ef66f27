using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Atomic.Api.Stats;
using AtomicBiz;
using AtomicBiz.View_Models;
using AtomicConst;
using AtomicConst.Values;
using AtomicDb;
using AtomicService.Interface;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Newtonsoft.Json;

namespace AtomicService
{
    /// <summary>
    /// The open book (Book.GetInstance()): its items, documents, statistics and charts.
    /// </summary>
    public class BookService : IBookService
    {
        private ScribblerViewModel _viewModel;

        /// <summary>
        /// The web API's base address, from the program's config.
        /// </summary>
        public static string ApiBaseAddress => ConfigurationManager.AppSettings["ApiBaseAddress"];

        public ScribblerViewModel LoadViewModel()
        {
            var items = Get.Items();
            var byId = items.ToDictionary(i => i.ID);
            _viewModel = new ScribblerViewModel
            {
                ContentTree = items.Where(i => i.ItemSection == ItemSection.Manuscript).ToList(),
                FragmentsTree = items.Where(i => i.ItemSection == ItemSection.Fragment).ToList(),
                ResearchTree = items.Where(i => i.ItemSection == ItemSection.Research).ToList(),
                RecentTree = Get.RecentlyOpened().Where(byId.ContainsKey).Select(id => byId[id]).ToList(),
                TrashResearchList = new List<TreeItemViewModel>(),
                BookMeta = new List<BookMetaValue>()
            };
            return _viewModel;
        }

        public List<TreeItemViewModel> GetChildItems(TreeItemViewModel item, List<TreeItemViewModel> items)
        {
            var children = new List<TreeItemViewModel>();
            foreach (var child in items.Where(i => i.ParentId == item.ID && i.ID != item.ID))
            {
                children.Add(child);
                children.AddRange(GetChildItems(child, items));
            }

            return children;
        }

        /// <summary>
        /// Deletes the item and all under it: their files, their rows and their places in items.
        /// False when a file could not be deleted.
        /// </summary>
        public bool DeleteItem(TreeItemViewModel item, List<TreeItemViewModel> items)
        {
            var deleting = GetChildItems(item, items);
            deleting.Add(item);
            bool deleted = true;
            foreach (var each in deleting)
            {
                deleted &= Book.GetInstance().DeleteFile(each.ID);
                Set.DeleteItem(each.ID);
                items.Remove(each);
            }

            return deleted;
        }

        public string GetFileName(TreeItemViewModel item)
        {
            return Book.GetInstance().GetFileName(item);
        }

        /// <summary>
        /// Saves the item's new parent and the positions of the new parent's children.
        /// </summary>
        public void ChangeParent(int id, int parentId, ItemSection section)
        {
            Set.Parent(id, parentId);
            var tree = section == ItemSection.Fragment ? _viewModel.FragmentsTree : section == ItemSection.Research ? _viewModel.ResearchTree : _viewModel.ContentTree;
            foreach (var child in tree.Where(i => i.ParentId == parentId))
            {
                Set.TreePosition(child.ID, child.TreePosition);
            }
        }

        /// <summary>
        /// Open puts the item at the top of the list, Close takes it out.
        /// </summary>
        public void UpdateRecentlyOpened(List<TreeItemViewModel> recent, TreeItemViewModel item, AtomicAction action)
        {
            recent.Remove(item);
            if (action == AtomicAction.Open)
            {
                recent.Insert(0, item);
            }
        }

        public void UpdateRecentlyOpened(List<TreeItemViewModel> recent)
        {
            Set.RecentlyOpened(recent.Select(i => i.ID).ToList());
        }

        /// <summary>
        /// The plain text of a document; empty when it has no file yet.
        /// </summary>
        public static string DocumentText(string file)
        {
            if (!File.Exists(file))
            {
                return string.Empty;
            }

            using (var box = new RichTextBox { Rtf = File.ReadAllText(file) })
            {
                return box.Text;
            }
        }

        private List<string> SceneFiles(List<TreeItemViewModel> items)
        {
            return items.Where(i => i.ItemType == ItemType.Scene).Select(GetFileName).ToList();
        }

        public InformationModel GetTotalWordCount(List<TreeItemViewModel> items)
        {
            var model = new InformationModel();
            foreach (var text in SceneFiles(items).Select(DocumentText))
            {
                model.WordCount += StringsHelper.WordCount(text);
                model.CharacterCount += text.Length;
            }

            return model;
        }

        /// <summary>
        /// Zips the whole book folder, but for the lock file that this instance holds open, into
        /// the folder. The two flags are kept as the form passes them.
        /// </summary>
        public void BackupTo(string folder, bool automatic, bool quiet)
        {
            string bookFolder = Book.GetInstance().BookFolder;
            string zip = Path.Combine(folder, string.Format("{0} {1:yyyy-MM-dd HHmmss}.zip", Path.GetFileName(bookFolder), DateTime.Now));
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                foreach (var file in Directory.GetFiles(bookFolder, "*", SearchOption.AllDirectories).Where(f => Path.GetFileName(f) != LockFile.FileName && f != zip))
                {
                    archive.CreateEntryFromFile(file, file.Substring(bookFolder.Length + 1));
                }
            }
        }

        /// <summary>
        /// Writes the scenes' text, in the given order, a paragraph a line, to one file whose format
        /// follows its extension: .docx, .odt, .txt, else RTF (.rtf, and .doc, which is written as RTF).
        /// </summary>
        public void SingleDocumentExport(string file, List<TreeItemViewModel> scenes)
        {
            var lines = SceneFiles(scenes).SelectMany(f => DocumentText(f).TrimEnd('\n').Split('\n')).ToList();
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt":
                    File.WriteAllLines(file, lines);
                    break;
                case ".docx":
                    using (var document = WordprocessingDocument.Create(file, WordprocessingDocumentType.Document))
                    {
                        document.AddMainDocumentPart().Document = new Document(new Body(
                            lines.Select(l => new Paragraph(new Run(new Text(l) { Space = SpaceProcessingModeValues.Preserve })))));
                    }
                    break;
                case ".odt":
                    WriteOdt(file, lines);
                    break;
                default:
                    File.WriteAllText(file, "{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Calibri;}}\\f0\\fs22 " + string.Join("\\par\n", lines.Select(RtfEscaped)) + "}");
                    break;
            }
        }

        /// <summary>
        /// A line as RTF text: its braces and backslashes escaped, characters beyond ASCII as \\uN?.
        /// </summary>
        private static string RtfEscaped(string line)
        {
            return string.Concat(line.Select(c => c > 127 ? "\\u" + (short)c + "?" : c == '\\' || c == '{' || c == '}' ? "\\" + c : c.ToString()));
        }

        /// <summary>
        /// The smallest OpenDocument text: its mimetype first and stored, a manifest and the paragraphs.
        /// </summary>
        private static void WriteOdt(string file, List<string> lines)
        {
            XNamespace office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
            XNamespace text = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";
            XNamespace manifest = "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0";
            File.Delete(file);
            using (var zip = ZipFile.Open(file, ZipArchiveMode.Create))
            {
                void Add(string name, string content, CompressionLevel level)
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(name, level).Open(), new UTF8Encoding(false)))
                    {
                        writer.Write(content);
                    }
                }

                Add("mimetype", "application/vnd.oasis.opendocument.text", CompressionLevel.NoCompression);
                Add("META-INF/manifest.xml", new XElement(manifest + "manifest",
                    new XAttribute(XNamespace.Xmlns + "manifest", manifest), new XAttribute(manifest + "version", "1.2"),
                    new XElement(manifest + "file-entry", new XAttribute(manifest + "full-path", "/"), new XAttribute(manifest + "media-type", "application/vnd.oasis.opendocument.text")),
                    new XElement(manifest + "file-entry", new XAttribute(manifest + "full-path", "content.xml"), new XAttribute(manifest + "media-type", "text/xml"))).ToString(), CompressionLevel.Optimal);
                Add("content.xml", new XElement(office + "document-content",
                    new XAttribute(XNamespace.Xmlns + "office", office), new XAttribute(XNamespace.Xmlns + "text", text), new XAttribute(office + "version", "1.2"),
                    new XElement(office + "body", new XElement(office + "text", lines.Select(l => new XElement(text + "p", l))))).ToString(), CompressionLevel.Optimal);
            }
        }

        /// <summary>
        /// Keeps the manuscript's and the fragments' word counts for the day, today when day is
        /// empty. It runs on the form's worker thread too.
        /// </summary>
        public void SetDailyWordCounts(List<TreeItemViewModel> content, List<TreeItemViewModel> fragments, string day)
        {
            Set.DailyWordCounts(string.IsNullOrEmpty(day) ? DateTime.Today.ToString("yyyy-MM-dd") : day,
                GetTotalWordCount(content.ToList()).WordCount, GetTotalWordCount(fragments.ToList()).WordCount);
        }

        /// <summary>
        /// Newest day first, each linked to the day before it.
        /// </summary>
        public List<DailyStatsViewModel> GetDailyStats()
        {
            var days = Get.DailyStats();
            for (int i = 0; i + 1 < days.Count; i++)
            {
                days[i].PreviousDay = days[i + 1];
            }

            return days;
        }

        /// <summary>
        /// This month's chart, made with a new UniqueId when there is none.
        /// </summary>
        public ChartViewModel GetCurrentChart()
        {
            var today = DateTime.Today;
            var chart = Get.Charts().FirstOrDefault(c => c.Year == today.Year && c.Month == today.Month);
            if (chart == null)
            {
                chart = new ChartViewModel { UniqueId = Guid.NewGuid().ToString("n"), Year = today.Year, Month = today.Month };
                Set.AddChart(chart);
            }

            return chart;
        }

        public List<ChartViewModel> GetAllCharts()
        {
            return Get.Charts();
        }

        public bool ActiveChartsExist()
        {
            return GetAllCharts().Any();
        }

        /// <summary>
        /// Posts the chart with its month's daily figures to the web API. Without an answer the
        /// status is 0 and the message says why.
        /// </summary>
        public ChartsResponse OpenChart(ChartViewModel chart)
        {
            var days = GetDailyStats().Where(d => d.Date.Year == chart.Year && d.Date.Month == chart.Month)
                .Select(d => new { Date = d.Date.ToString("yyyy-MM-dd"), Words = d.WordCountInt });
            string body = JsonConvert.SerializeObject(new { chart.UniqueId, chart.Year, chart.Month, Days = days });
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    var response = client.PostAsync(ApiBaseAddress + "api/charts", new StringContent(body, Encoding.UTF8, "application/json")).Result;
                    var answer = JsonConvert.DeserializeObject<ChartsResponse>(response.Content.ReadAsStringAsync().Result) ?? new ChartsResponse();
                    answer.Status = (int)response.StatusCode;
                    return answer;
                }
            }
            catch (Exception e)
            {
                return new ChartsResponse { Status = 0, Message = e.GetBaseException().Message };
            }
        }
    }
}
