using System;
using System.IO;
using AtomicBiz;
using AtomicConst;
using AtomicDb;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Scribbler.Tests
{
    /// <summary>
    /// Points HOME and XDG_CONFIG_HOME at a temporary folder before any test runs, so that no test
    /// reads or writes the real home folder. Paths stay lowercase (the recent list lowercases them).
    /// </summary>
    public abstract class TestBase
    {
        protected static readonly string Root = Path.Combine(Path.GetTempPath(), "scribblertests", Guid.NewGuid().ToString("n"));

        static TestBase()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("HOME", Root);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
        }

        protected static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Root, Guid.NewGuid().ToString("n"))).FullName;
        }

        /// <summary>
        /// A new book made and opened as the program does it; returns its atomic.scribbler.
        /// </summary>
        protected static string NewBook(string name = "book")
        {
            var book = Book.GetInstance();
            Assert.True(book.CreateBook(NewFolder(), name));
            string file = book.BookFolder + "\\atomic.scribbler";
            Assert.True(book.OpenBook(file));
            return file;
        }

        /// <summary>
        /// A new book with chapter 4 holding scenes 5 ("one two three") and 6 ("four five"), note 7
        /// under scene 5, fragment scene 8 ("six") and research folder 9.
        /// </summary>
        protected static string SampleBook()
        {
            string file = NewBook();
            Db.Execute(@"INSERT INTO items (id, parent_id, item_type, item_section, caption, tree_position) VALUES
                (4, 1, @p0, 0, 'Chapter', 0), (5, 4, @p1, 0, 'Scene one', 0), (6, 4, @p1, 0, 'Scene two', 1),
                (7, 5, @p2, 0, 'Note', 0), (8, 2, @p1, 1, 'Fragment', 0), (9, 3, @p3, 2, 'Places', 0)",
                (int)ItemType.Chapter, (int)ItemType.Scene, (int)ItemType.Note, (int)ItemType.Folder);
            WriteDocument(5, "one two three");
            WriteDocument(6, "four five");
            WriteDocument(7, "a note");
            WriteDocument(8, "six");
            return file;
        }

        protected static void WriteDocument(int id, string text)
        {
            File.WriteAllText(Book.GetInstance().DocumentsFolder + "\\" + id + ".rtf", "{\\rtf1\\ansi " + text + "\\par}");
        }
    }
}
