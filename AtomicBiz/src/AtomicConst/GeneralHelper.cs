using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace AtomicConst
{
    public static class GeneralHelper
    {
        /// <summary>
        /// The folder ends with a separator, since callers append file names to it directly.
        /// AppData is the program's own folder inside the user's application data, made when missing.
        /// </summary>
        public static string GetOsFolder(OsFolders folder)
        {
            string path;
            switch (folder)
            {
                case OsFolders.AppData:
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Scribbler");
                    CreateFolderIfMissing(path, true);
                    break;
                case OsFolders.Home:
                    path = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    break;
                default:
                    path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                    break;
            }

            return WithSeparator(path);
        }

        public static string GetExeFolder()
        {
            return WithSeparator(AppDomain.CurrentDomain.BaseDirectory);
        }

        private static string WithSeparator(string path)
        {
            return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Adds the file's lines to sl; a missing file adds none.
        /// </summary>
        public static void LoadFile(List<string> sl, string file)
        {
            if (File.Exists(file))
            {
                sl.AddRange(File.ReadAllLines(file));
            }
        }

        public static void WriteFile(List<string> sl, string file)
        {
            File.WriteAllLines(file, sl);
        }

        /// <summary>
        /// Directory.CreateDirectory always makes the missing parents as well.
        /// </summary>
        public static void CreateFolderIfMissing(string folder, bool recursive)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }

        // The characters Windows refuses in a folder name, with those of this system.
        private static readonly char[] InvalidFolderChars = Path.GetInvalidFileNameChars().Union("<>:\"/\\|?*").ToArray();

        public static bool IsInvalidFolder(string name)
        {
            return name.IndexOfAny(InvalidFolderChars) >= 0;
        }

        public static string MakeValidFolder(string name)
        {
            return new string(name.Select(c => InvalidFolderChars.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// The first free name of the form "path (2)" followed by extension.
        /// </summary>
        public static string GetNextFolderName(string path, string extension)
        {
            for (int i = 2; ; i++)
            {
                string next = string.Format("{0} ({1}){2}", path, i, extension);
                if (!Directory.Exists(next) && !File.Exists(next))
                {
                    return next;
                }
            }
        }

        public static bool CopyFile(string source, string target, bool overwrite)
        {
            try
            {
                File.Copy(source, target, overwrite);
                return true;
            }
            catch (Exception e)
            {
                Logger.LogException(e, false);
                return false;
            }
        }

        public static string GetFileType(FileType type)
        {
            return type == FileType.RichText ? ".rtf" : string.Empty;
        }

        /// <summary>
        /// Opens the address in the system's browser. The flag and the number are kept as the
        /// callers pass them; they change nothing here.
        /// </summary>
        public static void OpenUrl(string url, bool external, int delay)
        {
            Process.Start(url);
        }
    }
}
