/*
 * Holds a project folder's metadata and saves it as key=value lines in an atomic.scribbler file
 * inside that folder. Load reads the lines through GeneralHelper.LoadFile, matches each line's key
 * to a property, and then sets Folder from the file's directory. Write rebuilds the lines from the
 * properties and writes them to the path built from Folder, so Folder must be set first, either by
 * the constructor or by Load.
 */
using System;
using System.Collections.Generic;
using AtomicConst;

namespace AtomicBiz
{
    public class AtomicFile
    {
        public string Name { get; set; }

        public string Folder { get; set; }

        public string Version { get; set; }

        public long ModifiedDate { get; set; }

        public long CreatedDate { get; set; }

        public string WordCount { get; set; }

        /// <summary>
        /// Builds a path under a .atomic subfolder of Folder; for example, Folder "C:\p" gives
        /// "C:\p\.atomic\atomic.meta".
        /// </summary>
        public string DbFileName 
        { 
            get 
            {
                return String.Format("{0}\\{1}\\{2}", Folder, ".atomic", "atomic.meta");
            } 
        }

        public string ScribblerFileName 
        { 
            get 
            {
                return String.Format("{0}\\{1}", Folder, "atomic.scribbler");
            } 
        }

        /// <summary>
        /// Checks the same path that ScribblerFileName and Write build, so it reports whether a
        /// metadata file is present in Folder.
        /// </summary>
        public bool Exists
        {
            get
            {
                return System.IO.File.Exists(String.Format("{0}\\{1}", Folder, "atomic.scribbler"));
            }
        }

        /// <summary>
        /// Stamps CreatedDate with the current UTC time, while the parameterless constructor leaves
        /// both dates at 0 until Load runs.
        /// </summary>
        public AtomicFile(string name, string folder)
        {
            Name = name;
            
            Folder = folder;

            CreatedDate = DateHelper.CurrentDateTimeUtc();
        }


        public AtomicFile()
        {
        }

        /// <summary>
        /// Returns false if the file is missing or any exception is logged, and properties parsed
        /// before a failure stay set. Lines with unknown keys are skipped, and if a key repeats,
        /// the later line wins.
        /// </summary>
        public bool Load(string file)
        {
            try
            {
                if (System.IO.File.Exists(file))
                {
                    List<string> sl = new List<string>();

                    AtomicConst.GeneralHelper.LoadFile(sl, file);

                    foreach (string s in sl)
                    {
                        if (s.GetSettingsValue(0) == "Name")
                        {
                            Name = s.GetSettingsValue(1);
                            continue;
                        }

                        if (s.GetSettingsValue(0) == "Version")
                        {
                            Version = s.GetSettingsValue(1);
                            continue;
                        }

                        if (s.GetSettingsValue(0) == "WordCount")
                        {
                            WordCount = s.GetSettingsValue(1);
                            continue;
                        }

                        if (s.GetSettingsValue(0) == "ModifiedDate")
                        {
                            ModifiedDate = s.GetSettingsValue(1).StrToLongDef(0);
                            DateHelper.ConvertLongDateToDateTime(ModifiedDate);
                            continue;
                        }

                        if (s.GetSettingsValue(0) == "CreatedDate")
                        {
                            CreatedDate = s.GetSettingsValue(1).StrToLongDef(0);
                            DateHelper.ConvertLongDateToDateTime(CreatedDate);
                        }
                    }

                    // Taking Folder from the loaded file's own directory makes a later Write save
                    // back beside it.
                    Folder = System.IO.Path.GetDirectoryName(file);
                    
                    return true;
                }
            }
            catch (Exception e)
            {
                AtomicConst.Logger.LogException(e, false);
            }

            return false;
        }

        public void Write()
        {
            try
            {
                string file = String.Format("{0}\\{1}", Folder, "atomic.scribbler");

                List<string> sl = new List<string>();

                sl.Add(String.Format("Name={0}", Name));
                // The version is always written as "2.30" whatever Version holds, so running Load
                // and then Write replaces the stored value.
                sl.Add(String.Format("Version={0}", "2.30"));
                sl.Add(String.Format("WordCount={0}", WordCount));
                // Dates are written as raw long values, the same form that Load parses back.
                sl.Add(String.Format("ModifiedDate={0}", ModifiedDate));
                sl.Add(String.Format("CreatedDate={0}", CreatedDate));

                AtomicConst.GeneralHelper.WriteFile(sl, file);
            }
            catch (Exception e)
            {
                AtomicConst.Logger.LogException(e, true);
            }
        }
    }
}
