/*
 * Tests the library code without a window: the app and project settings files, book creation and
 * its paths, the lock file, the recent books list, imported files, and the view models' counting
 * and ordering. TestBase supplies the temporary folders and books, and SettingsTests and BookTests
 * work on the shared Book instance. ViewModelTests needs neither; it only resets the static stats
 * type it changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using AtomicBiz;
using AtomicBiz.Recent_Books;
using AtomicBiz.View_Models;
using AtomicConst;
using AtomicDb;
using Xunit;

namespace Scribbler.Tests
{
    public class SettingsTests : TestBase
    {
        [Fact]
        public void SettingsAreSavedAndLoadedBack()
        {
            // A book must exist, since project settings are kept in its database folder.
            NewBook();
            var service = new AtomicService.SettingsService();
            service.SaveAppSettings(new AppSettings { NewBookFolder = "/books", DocumentZoomFactor = 1.5f, SmartQuotes = false, PrintLayout = false, Size = new Rectangle(1, 2, 3, 4), DefaultFontSizeNotes = 12, ShowStartPage = false, DarkTheme = true, DailyWordCount = false, SceneWordCount = false, LastUpdatedDate = "1/2/2026" });
            var app = service.LoadAppSettings();
            // SettingsFileRead shows the values came from the saved file.
            Assert.True(app.SettingsFileRead);
            Assert.Equal("/books", app.NewBookFolder);
            Assert.Equal(1.5f, app.DocumentZoomFactor);
            Assert.False(app.SmartQuotes);
            Assert.False(app.PrintLayout);
            Assert.Equal(new Rectangle(1, 2, 3, 4), app.Size);
            Assert.Equal(12, app.DefaultFontSizeNotes);
            // Five values compared as one array in a single assert.
            Assert.Equal(new object[] { false, true, false, false, "1/2/2026" }, new object[] { app.ShowStartPage, app.DarkTheme, app.DailyWordCount, app.SceneWordCount, app.LastUpdatedDate });

            // Project settings go to project.txt in the book's database folder, apart from the app
            // settings.
            service.SaveProjectSettings(new ProjectSettings { OpenItems = { 3, 7 }, OpenNotes = { 9 }, ActiveItemId = 7, OpenLeftSection = ItemSection.Fragment, LeftSectionWidth = 220, RightSectionOpen = true, SpellingAsYouType = false, ExcludeFromBackups = true });
            var project = service.LoadProjectSettings();
            Assert.True(File.Exists(Book.GetInstance().DatabaseFolder + "\\project.txt"));
            Assert.Equal(new[] { 3, 7 }, project.OpenItems);
            Assert.Equal(new[] { 9 }, project.OpenNotes);
            Assert.Equal(7, project.ActiveItemId);
            Assert.Equal(ItemSection.Fragment, project.OpenLeftSection);
            Assert.Equal(220, project.LeftSectionWidth);
            Assert.True(project.RightSectionOpen);
            Assert.False(project.SpellingAsYouType);
            Assert.True(project.ExcludeFromBackups);
        }

        [Fact]
        public void BadValuesFallToTheirDefaults()
        {
            string appFile = Path.Combine(NewFolder(), "app.txt");
            // Each line holds a value that cannot be used as it stands.
            File.WriteAllLines(appFile, new[] { "DocumentZoomFactor=abc", "ScribblerSize=a,b,c,d", "ManagerSize=1,2", "DefaultFontSizeNotes=abc", "Maximised=true", "ExportExtension=x", "Layout=print" });
            var app = new AppSettings();
            app.ReadSettingsFile(appFile);
            Assert.Equal(1f, app.DocumentZoomFactor);
            // Unusable values leave the defaults: size 1000 by 600 at 0,0, an empty ManagerSize
            // and a note font size of 10.
            Assert.Equal(new Rectangle(0, 0, 1000, 600), app.Size);
            Assert.Equal(Rectangle.Empty, app.ManagerSize);
            Assert.Equal(10, app.DefaultFontSizeNotes);
            Assert.False(app.Maximised);
            Assert.Equal(1, app.ExportExtension);
            Assert.False(app.PrintLayout);

            string projectFile = Path.Combine(NewFolder(), "project.txt");
            // Blank, zero and non-numeric ids are dropped, leaving 3 and 7.
            File.WriteAllLines(projectFile, new[] { "OpenItems=3,,0,x,7", "OpenLeftSection=Nowhere", "ActiveItem=abc", "LeftSectionOpen=true" });
            var project = new ProjectSettings();
            project.ReadSettingsFile(projectFile);
            Assert.Equal(new[] { 3, 7 }, project.OpenItems);
            // An unknown section falls back to Manuscript, and an unreadable ActiveItem to 0.
            Assert.Equal(ItemSection.Manuscript, project.OpenLeftSection);
            Assert.Equal(0, project.ActiveItemId);
            Assert.False(project.LeftSectionOpen);
        }
    }

    public class BookTests : TestBase
    {
        [Fact]
        public void CreateBookMakesTheBookAndOpenBookFindsTheSamePaths()
        {
            string folder = NewFolder();
            var book = Book.GetInstance();
            // The colon becomes an underscore in the folder name, while the descriptor keeps the
            // name as typed.
            Assert.True(book.CreateBook(folder, "my: book"));
            Assert.Equal(Path.Combine(folder, "my_ book"), book.BookFolder);
            Assert.True(Directory.Exists(book.DocumentsFolder));
            Assert.True(Directory.Exists(book.DbBackupFolder));
            Assert.True(File.Exists(book.DbFile));
            string file = book.BookFolder + "\\atomic.scribbler";
            var atomicFile = new AtomicFile();
            Assert.True(atomicFile.Load(file));
            Assert.Equal("my: book", atomicFile.Name);
            // A new book goes to the top of the recent list.
            Assert.Equal(file, RecentBooksList.LoadRecentBooks()[0].ScribblerFileName);

            // Opening the file just made must yield the same paths.
            var created = new[] { book.BookFolder, book.DocumentsFolder, book.DatabaseFolder, book.DbFile };
            Assert.True(book.OpenBook(file));
            Assert.Equal(created, new[] { book.BookFolder, book.DocumentsFolder, book.DatabaseFolder, book.DbFile });
            Assert.True(Directory.Exists(book.FilesFolder));

            // A second book of the same name gets the next free folder.
            Assert.True(book.CreateBook(folder, "my: book"));
            // The taken name gets ' (2)' as the next free folder.
            Assert.Equal(Path.Combine(folder, "my_ book (2)"), book.BookFolder);
            Assert.Equal(book.BookFolder + "\\Files", book.FilesFolder);
            Assert.True(Directory.Exists(book.FilesFolder));
            // The descriptor written now is the new book's, not the one opened before.
            Assert.True(book.UpdateAtomicFile(7, "second"));
            // The first book's descriptor still holds its own name.
            Assert.True(atomicFile.Load(file));
            Assert.Equal("my: book", atomicFile.Name);
            Assert.True(atomicFile.Load(book.BookFolder + "\\atomic.scribbler"));
            // The word count 7 is stored as the string "7".
            Assert.Equal("7", atomicFile.WordCount);
        }

        [Fact]
        public void LockFileRefusesALockedFolderUntilItIsDeleted()
        {
            string folder = NewFolder();
            // A fresh folder is unlocked; OpenLockFile locks it, and DeleteLockFile, which takes
            // no folder, releases the lock it holds.
            Assert.False(LockFile.IsProjectLocked(folder));
            Assert.True(LockFile.OpenLockFile(folder));
            Assert.True(LockFile.IsProjectLocked(folder));
            LockFile.DeleteLockFile();
            Assert.False(LockFile.IsProjectLocked(folder));
            Assert.False(File.Exists(Path.Combine(folder, LockFile.FileName)));
        }

        [Fact]
        public void RecentBooksAreUpdatedPrunedAndRemoved()
        {
            string first = NewBook("first");
            string second = NewBook("second");
            // Updating with first moves it to the top without adding a second entry.
            RecentBooksList.UpdateRecentBooksList(first);
            var recent = RecentBooksList.LoadRecentBooks().Select(b => b.ScribblerFileName).ToList();
            Assert.Equal(new[] { first, second }, recent.Take(2));
            Assert.Equal(1, recent.Count(b => b == first));

            // A book whose folder is gone is dropped when the list is rewritten.
            Directory.Delete(Path.GetDirectoryName(second), true);
            RecentBooksList.RewriteRecentBooksList();
            Assert.DoesNotContain(second, File.ReadAllLines(Path.Combine(Root, "config", "Scribbler", "recentbooks.txt")));

            // Removing the top entry, first, takes it off the list.
            RecentBooksList.RemoveRecentBook(RecentBooksList.LoadRecentBooks()[0]);
            Assert.DoesNotContain(first, RecentBooksList.LoadRecentBooks().Select(b => b.ScribblerFileName));
        }

        [Fact]
        public void ImportFileNeverOverwrites()
        {
            NewBook();
            var book = Book.GetInstance();
            string source = Path.Combine(NewFolder(), "picture.png");
            File.WriteAllText(source, "first");
            // The first import copies the file to Files as the id plus the extension.
            Assert.True(book.ImportFile(12, ItemSection.Research, ".png", source));
            File.WriteAllText(source, "second");
            // A second import to the same id and extension is refused, and the copy keeps its
            // first contents.
            Assert.False(book.ImportFile(12, ItemSection.Research, ".png", source));
            Assert.Equal("first", File.ReadAllText(book.FilesFolder + "\\12.png"));
        }

        [Fact]
        public void FileNamesAndDeletesFollowTheDatabase()
        {
            NewBook();
            var book = Book.GetInstance();
            // Three items of different types: a scene, a file and a chapter.
            Db.Execute("INSERT INTO items (id, parent_id, item_type, item_section, caption) VALUES (10, 1, @p0, 0, 'Scene'), (11, 3, @p1, 2, 'File'), (12, 1, @p2, 0, 'Chapter')",
                (int)ItemType.Scene, (int)ItemType.File, (int)ItemType.Chapter);
            Db.Execute("UPDATE items SET file_extension = '.pdf' WHERE id = 11");
            Assert.NotEqual(0, new FileInfo(book.DbFile).Length);
            var scene = Get.ItemDetails(10);
            var file = Get.ItemDetails(11);
            // Scenes map to .rtf in the documents folder; files keep their own extension in the
            // files folder.
            Assert.Equal(book.DocumentsFolder + "\\10.rtf", book.GetFileName(scene));
            Assert.Equal(book.FilesFolder + "\\11.pdf", book.GetFileName(file));
            // A chapter has no file, so its name is empty.
            Assert.Equal(string.Empty, book.GetFileName(Get.ItemDetails(12)));
            // An unknown id gives null.
            Assert.Null(Get.ItemDetails(99));

            File.WriteAllText(book.GetFileName(scene), "{\\rtf1 scene}");
            File.WriteAllText(book.GetFileName(file), "pdf");
            Assert.True(book.DeleteFile(10));
            Assert.True(book.DeleteFile(11));
            Assert.False(File.Exists(book.GetFileName(scene)));
            Assert.False(File.Exists(book.GetFileName(file)));
            // Deleting for an id with no item still returns true.
            Assert.True(book.DeleteFile(99));
        }
    }

    public class ViewModelTests
    {
        [Fact]
        public void DailyCountsFollowTheStatsTypeAndNeverGoBelowZero()
        {
            var yesterday = new DailyStatsViewModel { DocWordCount = 1200, FragmentsWordCount = 500 };
            var today = new DailyStatsViewModel { DocWordCount = 1500, FragmentsWordCount = 400, PreviousDay = yesterday };
            try
            {
                DailyStatsViewModel.Type = StatsType.Document;
                // Document type: today counts 1500 - 1200 = 300; yesterday, with no previous day,
                // counts all 1200.
                Assert.Equal(300, today.WordCountInt);
                Assert.Equal(1200, yesterday.WordCountInt);
                // The total is formatted with a thousands separator: 1,500.
                Assert.Equal("1,500", today.TotalWordCount);
                DailyStatsViewModel.Type = StatsType.Fragments;
                // Fragments fell from 500 to 400, and the count floors at 0 rather than going to
                // -100.
                Assert.Equal(0, today.WordCountInt);
                Assert.Equal("400", today.TotalWordCount);
                DailyStatsViewModel.Type = StatsType.All;
                // All sums both kinds: 1900 against 1700 gives 200.
                Assert.Equal(200, today.WordCountInt);
                Assert.Equal("1,900", today.TotalWordCount);
            }
            finally
            {
                // Type is static, so it is put back for the other tests.
                DailyStatsViewModel.Type = StatsType.Document;
            }
        }

        [Fact]
        public void TreeItemsOrderByPositionAndEqualById()
        {
            var a = new TreeItemViewModel { ID = 1, TreePosition = 2 };
            var b = new TreeItemViewModel { ID = 2, TreePosition = 1 };
            var items = new List<TreeItemViewModel> { a, b };
            // Sort orders by TreePosition, so b (position 1) comes before a (position 2).
            items.Sort();
            Assert.Equal(new[] { b, a }, items);
            // Any item compares as greater than null.
            Assert.Equal(1, a.CompareTo(null));
            // Equality and hashing go by ID only, so an item with another position still matches
            // a, in a list or in a HashSet.
            Assert.Equal(a, new TreeItemViewModel { ID = 1, TreePosition = 9 });
            Assert.Contains(new TreeItemViewModel { ID = 1, TreePosition = 9 }, new HashSet<TreeItemViewModel> { a });
            Assert.NotEqual(a, b);

            var root = new TreeItemViewModel { ID = 10, TreePosition = 0 };
            var list = new List<TreeItemViewModel> { a, root, new TreeItemViewModel { ID = 3, ParentId = 10, TreePosition = 0 } };
            root.SortListOfMe(list);
            // After the call, a keeps position 2 while the root and its child both hold 0.
            Assert.Equal(new[] { 0, 0, 2 }, list.Select(i => i.TreePosition));
            // ItemTypeAsString gives the type name in lower case: scene.
            Assert.Equal("scene", new TreeItemViewModel { ItemType = ItemType.Scene }.ItemTypeAsString());
        }
    }
}
