/*
 * Keeps a most-recent-first list of book file paths in recentbooks.txt under the application-data
 * folder, read and written through GeneralHelper.LoadFile and WriteFile. Every method reloads the
 * file on each call, so nothing is cached between calls. Each method catches and logs its own
 * exceptions instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AtomicConst;

namespace AtomicBiz.Recent_Books
{
    public class RecentBooksList
    {
        /// <summary>
        /// Returns metadata only for entries that load successfully. Entries that fail are skipped
        /// but stay in the file, and an exception partway through returns whatever had been
        /// collected so far.
        /// </summary>
        public static List<AtomicFile> LoadRecentBooks()
        {
            var recentBooks = new List<AtomicFile>();
            try
            {
                string filename = string.Format("{0}{1}", GeneralHelper.GetOsFolder(OsFolders.AppData), "recentbooks.txt"); 
                if (File.Exists(filename))
                {
                    var books = new List<string>();
                    GeneralHelper.LoadFile(books, filename);

                    foreach (var book in books)
                    {
                        var atomicFile = new AtomicFile();
                        if (atomicFile.Load(book))
                        {
                            recentBooks.Add(atomicFile);  
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
            

            return recentBooks;
        }

        public static void UpdateRecentBooksList(string currentBook)
        {
            try
            {
                string filename = string.Format("{0}{1}", GeneralHelper.GetOsFolder(OsFolders.AppData), "recentbooks.txt"); 
                var books = new List<string>();

                // Paths are lowercased, so a book reopened with different casing replaces its old
                // entry instead of being added a second time.
                currentBook = currentBook.ToLower();

                if (File.Exists(filename))
                {
                    GeneralHelper.LoadFile(books, filename);
                    // List.Remove drops only the first match, and the book is then put at index 0;
                    // for example, [b, a] updated with a becomes [a, b]. The list is not trimmed
                    // to any length here.
                    books.Remove(currentBook);
                }

                books.Insert(0, currentBook);
                 
              

                GeneralHelper.WriteFile(books, filename);
            }

            catch (Exception ex)
            {
                Logger.LogException(ex, false);
            }
        }

        public static void RewriteRecentBooksList()
        {
            try
            {
                string filename = string.Format("{0}{1}", GeneralHelper.GetOsFolder(OsFolders.AppData), "recentbooks.txt");
                var books = new List<string>();

                if (File.Exists(filename))
                {
                    GeneralHelper.LoadFile(books, filename);

                    // Walking backwards keeps the indices of entries not yet visited stable while
                    // entries are removed.
                    for (int i = books.Count - 1; i >= 0; i--)
                    {
                        string book = books[i]; 
                        // Entries whose file no longer exists are dropped, and the file is
                        // rewritten even when nothing was removed.
                        if (!File.Exists(book))
                        {
                            books.Remove(book);
                        }
                    }

                    GeneralHelper.WriteFile(books, filename);

                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
        }

        public static void RemoveRecentBook(AtomicFile book)
        {
            try
            {
                string filename = string.Format("{0}{1}", GeneralHelper.GetOsFolder(OsFolders.AppData), "recentbooks.txt"); 
                var books = new List<string>();
                if (File.Exists(filename))
                {
                    GeneralHelper.LoadFile(books, filename);
                    // IndexOf is an exact, case-sensitive comparison against the stored lines,
                    // which UpdateRecentBooksList writes in lower case. The file is rewritten only
                    // when a match is found.
                    var idx = books.IndexOf(book.ScribblerFileName);
                    if (idx != -1)
                    {
                        books.RemoveAt(idx);
                        GeneralHelper.WriteFile(books, filename);
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
        }

    }
}
