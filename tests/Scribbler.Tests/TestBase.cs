using System;
using System.IO;
using AtomicBiz;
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
    }
}
