using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AtomicBiz;
using AtomicBiz.Recent_Books;
using AtomicService;
using DevExpress.XtraEditors;
using Scribbler.Forms;

namespace Scribbler
{
    public static class Program
    {
        /// <summary>
        /// Opens the book file named on the command line, else the most recent book, else a new
        /// book in AppSettings.NewBookFolder. A book that another instance holds is refused.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var form = OpenBook(args);
            if (form != null)
            {
                try
                {
                    Application.Run(form);
                }
                finally
                {
                    LockFile.DeleteLockFile();
                }
            }
        }

        /// <summary>
        /// Opens and locks the book and makes its main window; null when the book is refused.
        /// </summary>
        public static ScribblerForm OpenBook(string[] args)
        {
            var settingsService = new SettingsService();
            var book = Book.GetInstance();
            string bookFile = args.Length > 0 ? args[0] : RecentBooksList.LoadRecentBooks().FirstOrDefault()?.ScribblerFileName;
            if (bookFile == null)
            {
                if (!book.CreateBook(settingsService.LoadAppSettings().NewBookFolder, "new book"))
                {
                    XtraMessageBox.Show("Unable to create a new book.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }

                bookFile = book.AtomicFile.ScribblerFileName;
            }

            string folder = Path.GetDirectoryName(bookFile);
            if (LockFile.IsProjectLocked(folder))
            {
                XtraMessageBox.Show("This book is open in another window.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }

            LockFile.OpenLockFile(folder);
            if (!book.OpenBook(bookFile))
            {
                LockFile.DeleteLockFile();
                XtraMessageBox.Show("Unable to open the book.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            return new ScribblerForm(new BookService(), settingsService);
        }
    }
}
