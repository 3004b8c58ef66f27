/*
 * Tracks the book that is currently open: one shared Book holds the book's folder layout, its
 * metadata object and the default document format. OpenBook or CreateBook must run first, since
 * they set the folder properties that the GetFilename overloads, ImportFile, FileExists and
 * DeleteFile build paths from. Scenes and notes live in Documents as the id plus a format
 * extension, imported files live in Files as the id plus their own extension, and the metadata
 * database sits in .atomic. Opening and creating both push the book's atomic.scribbler path to the
 * front of the recent-books list.
 */
using System;
using System.IO;
using AtomicBiz.Recent_Books;
using AtomicConst;
using AtomicDb;
using Microsoft.VisualBasic.FileIO;

namespace AtomicBiz
{
    public class Book
    {
        public AtomicFile AtomicFile { get; set; }
        public string DbFile { get; set; }
        public string BookFolder { get; set; }
        public string DocumentsFolder { get; set; }
        public string FilesFolder { get; set; }
        public string DatabaseFolder { get; set; }
        public string DbBackupFolder { get; set; }
        public string ExeFolder { get; set; }
        public FileType DocumentFormat { get; set; }

        static Book() { }

        /// <summary>
        /// Created on the first GetInstance call and reused after that, so every caller shares one
        /// set of folder paths and one AtomicFile.
        /// </summary>
        private static Book _instance;
        public static Book GetInstance()
        {
            return _instance ?? (_instance = new Book());
        }

        /// <summary>
        /// Derives every folder from the directory of bookFile. For example,
        /// C:\Books\Novel\atomic.scribbler gives Documents at C:\Books\Novel\Documents and DbFile
        /// at C:\Books\Novel\.atomic\atomic.meta.
        /// </summary>
        public bool OpenBook(string bookFile)
        {
            AtomicFile = new AtomicFile();
            // A failed load is only logged. The folders are still set up, and the result depends
            // only on whether the metadata database exists.
            if (!AtomicFile.Load(bookFile))
            {
                Logger.Log("Could not load atomic file", Logtype.Error);
            }

            BookFolder = Path.GetDirectoryName(bookFile);
            DocumentsFolder = string.Format("{0}\\{1}", BookFolder, "Documents");
            GeneralHelper.CreateFolderIfMissing(DocumentsFolder, true);
            FilesFolder = string.Format("{0}\\{1}", BookFolder, "Files");
            GeneralHelper.CreateFolderIfMissing(FilesFolder, true);
            DatabaseFolder = string.Format("{0}\\{1}", BookFolder, ".atomic");
            GeneralHelper.CreateFolderIfMissing(DatabaseFolder, true);
            DbBackupFolder = string.Format("{0}\\{1}", DatabaseFolder, "Backups");
            GeneralHelper.CreateFolderIfMissing(DbBackupFolder, true);
            ExeFolder = GeneralHelper.GetExeFolder();
            DbFile = string.Format("{0}\\{1}", DatabaseFolder, "atomic.meta");
            DocumentFormat = FileType.RichText;

            // The recent-books entry is rebuilt from BookFolder with the fixed name
            // atomic.scribbler, rather than taken from bookFile as passed in.
            RecentBooksList.UpdateRecentBooksList(string.Format("{0}\\{1}", BookFolder, "atomic.scribbler")); 

            return File.Exists(DbFile);
        }

        /// <summary>
        /// Stores the word count as text, along with the name, and writes the metadata. With no
        /// book loaded it does nothing, and it returns true either way.
        /// </summary>
        public bool UpdateAtomicFile(long wordCount, string bookName)
        {
            if (AtomicFile != null)
            {
                AtomicFile.WordCount = wordCount.ToString();
                AtomicFile.Name = bookName;
                AtomicFile.Write();
            }

            return true;
        }

        /// <summary>
        /// Stamps the metadata with the current UTC time and writes it. True is returned whether or
        /// not a book was loaded.
        /// </summary>
        public bool UpdateAtomicFileModified()
        {
            if (AtomicFile != null)
            {
                AtomicFile.ModifiedDate = DateHelper.CurrentDateTimeUtc();
                AtomicFile.Write();
            }

            return true;
        }

        public bool CreateBook(string folder, string bookName)
        {
            try
            {
                // The unchanged name is kept for the metadata, while the cleaned and shortened
                // name is used only for the folder.
                string oldBookName = bookName;
                Logger.Log(string.Format("Create new book. Name: {0}", bookName), Logtype.Info);

                if (GeneralHelper.IsInvalidFolder(bookName)) 
                {
                    bookName = GeneralHelper.MakeValidFolder(bookName);
                    Logger.Log(string.Format("Invalid characters in Book Name. Old name: {0}, New Name: {1}", oldBookName, bookName), Logtype.Error);
                }
                bookName = StringsHelper.Truncate(bookName, 50);

                // Falls back to a default folder name when cleaning and truncating leave nothing.
                if (string.IsNullOrEmpty(bookName)) bookName = "Atomic Scribbler Project";

                BookFolder = string.Format("{0}\\{1}", folder, bookName);
                // An existing folder is not reused directly; GetNextFolderName is asked for an
                // alternative name instead.
                if (Directory.Exists(BookFolder))
                {
                    BookFolder = GeneralHelper.GetNextFolderName(BookFolder, string.Empty);
                }
                var info = Directory.CreateDirectory(BookFolder);
                // FullName turns a relative folder argument into an absolute path, and every later
                // path is built from that path.
                BookFolder = info.FullName;

                DocumentsFolder = string.Format("{0}\\{1}", BookFolder, "Documents");
                Directory.CreateDirectory(DocumentsFolder);
                FilesFolder = string.Format("{0}\\{1}", BookFolder, "Files");
                Directory.CreateDirectory(FilesFolder);
                DatabaseFolder = string.Format("{0}\\{1}", BookFolder, ".atomic");
                Directory.CreateDirectory(DatabaseFolder);
                DbBackupFolder = string.Format("{0}\\{1}", DatabaseFolder, "Backups");
                Directory.CreateDirectory(DbBackupFolder);
                ExeFolder = GeneralHelper.GetExeFolder();
                // Unlike the other paths, the template database path is joined to ExeFolder with
                // no separator added.
                string origFile = string.Format("{0}{1}", ExeFolder, "atomic.meta");
                string newFile = string.Format("{0}\\{1}", DatabaseFolder, "atomic.meta");
                // If the copy fails, DbFile keeps whatever value it already had, but the method
                // then returns false because newFile is missing.
                if (GeneralHelper.CopyFile(origFile, newFile, true))
                {
                    DbFile = newFile;
                }
                DocumentFormat = FileType.RichText;

                // The metadata is built from the original name, not the cleaned folder name, and
                // is written at once.
                AtomicFile = new AtomicFile(oldBookName, BookFolder);
                AtomicFile.Write();

                RecentBooksList.UpdateRecentBooksList(string.Format("{0}\\{1}", BookFolder, "atomic.scribbler")); 

                return File.Exists(newFile);
            }
            catch (Exception ex)
            {

                // Any exception is logged and reported as false. Folders created before the
                // failure are left in place.
                Logger.Log(string.Format("Error creating book. Message: {0}", ex.Message), Logtype.Error);
            }
            return false;
        }

        /// <summary>
        /// Copies originalFile into Files under the item id plus the extension; for example, id 42
        /// with .pdf becomes Files\42.pdf. It refuses to overwrite an existing file and returns
        /// false instead. Errors from File.Copy are not caught here.
        /// </summary>
        public bool ImportFile(int id, ItemSection section, string extension, string originalFile)
        {

            string newFilename = GetFilename(id, section, extension);

            if (File.Exists(newFilename))
            {
                return false;
            }

            File.Copy(originalFile, newFilename);

            return File.Exists(newFilename);
        }

        /// <summary>
        /// Scenes and notes resolve to Documents using the format stored for the item, and files
        /// resolve to Files using their stored extension. Any other item type yields an empty
        /// string.
        /// </summary>
        public string GetFileName(View_Models.TreeItemViewModel item)
        {
            string filename = string.Empty;
            if (item.ItemType == ItemType.Scene || item.ItemType == ItemType.Note) 
            {
                FileType docType = Get.DocumentType(item.ID);
                filename = GetFilename(item.ID, item.ItemSection, docType);
            }
            else if (item.ItemType == ItemType.File)
            {
                string extension = Get.FileExtension(item.ID);
                filename = GetFilename(item.ID, item.ItemSection, extension);
            }

            return filename;
        }

        public bool FileExists(int id, ItemSection section, FileType type)
        {
            return File.Exists(GetFilename(id, section, type));
        }

        /// <summary>
        /// The overload is chosen by the third argument: a FileType maps to Documents, and a string
        /// extension maps to Files.
        /// </summary>
        public string GetFilename(int id, ItemSection section, FileType type)
        {
            string folder = DocumentsFolder;
            string extension = GeneralHelper.GetFileType(type);
            return string.Format("{0}\\{1}{2}", folder, id, extension);
        }

        private string GetFilename(int id, ItemSection section, string extension)
        {
            string folder = FilesFolder;
            return string.Format("{0}\\{1}{2}", folder, id.ToString(), extension);
        }

        /// <summary>
        /// Returns true when the item is unknown, when no file exists, or when the file is gone
        /// after deletion. Only scenes and files get a path, so for other types the empty filename
        /// fails File.Exists and true is returned.
        /// </summary>
        public bool DeleteFile(int item)
        {
            bool deleted = true;

            var itemDetails = Get.ItemDetails(item);
            if (itemDetails != null)
            {
                string filename = string.Empty;
                if (itemDetails.ItemType == ItemType.Scene)
                {
                    FileType docType = Get.DocumentType(item);
                    filename = GetFilename(item, itemDetails.ItemSection, docType);
                }
                else if (itemDetails.ItemType == ItemType.File)
                {
                    string extension = Get.FileExtension(item);
                    filename = GetFilename(item, itemDetails.ItemSection, extension);
                }

                if (File.Exists(filename))
                {
                    // Sends the file to the Recycle Bin, showing only error dialogs. Success is
                    // judged afterwards by whether the file still exists.
                    FileSystem.DeleteFile(filename, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin); 
                    deleted = !File.Exists(filename);
                }
            }

            return deleted;
        }


    }
}
