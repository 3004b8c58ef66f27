/*
 * Keeps one project's panel layout, open tabs and spell-check options in memory and moves them to
 * and from a text file. The constructor fills every default, deriving the spelling dictionary from
 * the current culture. ReadSettingsFile then overwrites only the properties whose key it finds,
 * and WriteSettingsFile writes every key back through the NewParam and BoolValue helpers of
 * SettingsBase. The private key-name fields are shared by both methods, so the reader and the
 * writer always agree on the names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AtomicConst;
using AtomicConst.CustomExtensions;

namespace AtomicBiz
{
    /// <summary>
    /// Per-project settings, stored one name=value line each. Keys missing from the file keep the
    /// defaults set in the constructor.
    /// </summary>
    public class ProjectSettings : SettingsBase
    {
        /// <summary>
        /// Key names for the open section, open tabs, active item and expanded note. Each string is
        /// both the text matched on read and the name written on save, so changing one stops
        /// existing files from restoring that value.
        /// </summary>
        private readonly string _ParamOpenLeftSection = "OpenLeftSection";
        private readonly string _ParamOpenItems = "OpenItems";
        private readonly string _ParamOpenNotes = "OpenNotes";
        private readonly string _ParamActiveItem = "ActiveItem";
        private readonly string _ParamExpandedNote = "ExpandedNote";

        /// <summary>
        /// Spell-check keys. Every key declared in this class is both parsed by ReadSettingsFile
        /// and written by WriteSettingsFile, so each option round-trips.
        /// </summary>
        private readonly string _ParamIgnoreEmails = "IgnoreEmails";
        private readonly string _ParamIgnoreMixedCaseWords = "IgnoreMixedCaseWords";
        private readonly string _ParamIgnoreRepeatedWords = "IgnoreRepeatedWords";
        private readonly string _ParamIgnoreUpperCaseWords = "IgnoreUpperCaseWords";
        private readonly string _ParamIgnoreUris = "IgnoreUris";
        private readonly string _ParamIgnoreWordsWithNumbers = "IgnoreWordsWithNumbers";
        private readonly string _ParamSpellingAsYouType = "SpellingAsYouType";
        private readonly string _ParamSpellingDictionary = "SpellingDictionary";
        private readonly string _ParamAutoCorrect = "AutoCorrect";
        private readonly string _ParamCapitaliseFirstLetter = "CapitaliseFirstLetter";

        /// <summary>
        /// Panel and backup keys, again shared by the reader and the writer.
        /// </summary>
        private readonly string _ParamLeftSectionOpen = "LeftSectionOpen";
        private readonly string _ParamRightSectionOpen = "RightSectionOpen";
        private readonly string _ParamRightSectionWidth = "RightSectionWidth";
        private readonly string _ParamLeftSectionWidth = "LeftSectionWidth";
        private readonly string _ParamExcludeFromBackups = "ExcludeFromBackups";

        /// <summary>
        /// The constructor leaves this false, and within this class only a SpellingDictionary line
        /// read by ReadSettingsFile sets it to true. It has no key of its own.
        /// </summary>
        public bool SpellCheckerConfiguration { get; set; }
        public bool IgnoreEmails { get; set; }
        public bool AutoCorrect { get; set; }
        public bool CapitaliseFirstLetter { get; set; }
        public bool IgnoreMixedCaseWords { get; set; }
        public bool IgnoreRepeatedWords { get; set; }
        public bool IgnoreUpperCaseWords { get; set; }
        public bool IgnoreUris { get; set; }
        /// <summary>
        /// IgnoreWordsWithNumbers is the one ignore option the constructor does not set, so it
        /// starts false while the other ignore options start true.
        /// </summary>
        public bool IgnoreWordsWithNumbers { get; set; }
        public bool SpellingAsYouType { get; set; }

        public bool LeftSectionOpen { get; set; }
        public bool RightSectionOpen { get; set; }
        public bool ExcludeFromBackups { get; set; }

        public string SpellingDictionary { get; set; }
        public ItemSection OpenLeftSection { get; set; }
        /// <summary>
        /// Both lists start empty. ReadSettingsFile adds to them and WriteSettingsFile joins them
        /// with commas, so [3, 7] is saved as OpenItems=3,7. If either is set to null,
        /// WriteSettingsFile throws inside its try, and the failure is logged instead of the file
        /// being written.
        /// </summary>
        public IList<int> OpenItems { get; set; }
        public IList<int> OpenNotes { get; set; }
        public int ActiveItemId { get; set; }
        public int ExpandedNote { get; set; }

        /// <summary>
        /// The constructor does not set the two widths, so they stay 0 until a settings file
        /// supplies them.
        /// </summary>
        public int LeftSectionWidth { get; set; }
        public int RightSectionWidth { get; set; }

        public ProjectSettings()
        {
            // A new project opens on the Manuscript section with no open tabs or notes, and 0 as
            // the active item and the expanded note.
            OpenLeftSection = ItemSection.Manuscript;
            OpenItems = new List<int>();
            OpenNotes = new List<int>();
            ActiveItemId = 0;
            ExpandedNote = 0;

            // The default dictionary comes from the current culture and is mapped onto the five
            // supported English dictionaries.
            SpellingDictionary = CultureInfo.CurrentCulture.Name;

            // en-IE maps to en-GB, en-NZ to en-AU, and any other en- culture to en-US. A
            // non-English culture such as fr-FR is left as it is.
            if (!SpellingDictionary.Equals("en-GB") &&
                !SpellingDictionary.Equals("en-US") &&
                !SpellingDictionary.Equals("en-CA") &&
                !SpellingDictionary.Equals("en-AU") &&
                !SpellingDictionary.Equals("en-ZA"))
            {
                if (SpellingDictionary.Equals("en-IE"))
                {
                    SpellingDictionary = "en-GB";
                }
                else if (SpellingDictionary.Equals("en-NZ"))
                {
                    SpellingDictionary = "en-AU";
                }
                else if (SpellingDictionary.StartsWith("en-"))
                {
                    // StartsWith is case-sensitive and needs the hyphen, so a neutral name such as
                    // "en" is left unchanged. The invariant culture's empty name also falls
                    // through unchanged, and both then turn SpellingAsYouType off.
                    SpellingDictionary = "en-US";
                }
            }

            // Checking as you type is on only when the dictionary is one of the supported five, so
            // fr-FR starts with it off.
            SpellingAsYouType = SpellingDictionary.Equals("en-GB") || SpellingDictionary.Equals("en-US") ||
                                SpellingDictionary.Equals("en-CA") || SpellingDictionary.Equals("en-AU") ||
                                SpellingDictionary.Equals("en-ZA");
            // A settings file without one of these keys keeps these values, so a file with no
            // AutoCorrect line still leaves AutoCorrect on.
            IgnoreEmails = true;
            IgnoreMixedCaseWords = true;
            IgnoreRepeatedWords = true;
            IgnoreUpperCaseWords = true;
            IgnoreUris = true;
            CapitaliseFirstLetter = true;
            AutoCorrect = true;
            // By default the left panel is shown, the right panel is hidden and the project is not
            // excluded from backups.
            LeftSectionOpen = true;
            RightSectionOpen = false;
            ExcludeFromBackups = false;
        }

        /// <summary>
        /// Unknown keys are ignored. Booleans must be exactly "True", so "true" reads as false. The
        /// id lists are appended to, so reading twice duplicates them. Exceptions are logged, not
        /// thrown.
        /// </summary>
        public void ReadSettingsFile(string file)
        {
            // One try covers both loading and parsing, so an exception part way through keeps the
            // lines already applied and drops the rest.
            try
            {
                List<string> settings = new List<string>();
                // LoadFile fills the list passed in. For each line, part 0 from GetSettingsValue
                // is compared against the key names and part 1 is used as the value.
                GeneralHelper.LoadFile(settings, file);
                foreach (string text in settings)
                {
                    // The key is recomputed in every else-if, and only the first matching branch
                    // runs. When a key repeats, the last line wins for single values, while the
                    // two id lists collect ids from every line.
                    if (StringsHelper.GetSettingsValue(text, 0) == _ParamOpenLeftSection)
                    {
                        // A missing or unrecognised value falls back to Manuscript.
                        OpenLeftSection = StringsHelper.GetSettingsValue(text, 1).ToEnum(ItemSection.Manuscript);
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamActiveItem)
                    {
                        ActiveItemId = StringsHelper.GetSettingsValue(text, 1).ToIntDefault(0);
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamExpandedNote)
                    {
                        ExpandedNote = StringsHelper.GetSettingsValue(text, 1).ToIntDefault(0);
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamLeftSectionWidth)
                    {
                        LeftSectionWidth = StringsHelper.GetSettingsValue(text, 1).ToIntDefault(0);
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamRightSectionWidth)
                    {
                        RightSectionWidth = StringsHelper.GetSettingsValue(text, 1).ToIntDefault(0);
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamOpenItems)
                    {
                        // 0 means "no item" here, so "3,,0,x,7" yields 3 and 7 only.
                        var items = StringsHelper.GetSettingsValue(text, 1).Split(',');
                        foreach (var item in items)
                        {
                            var id = item.ToIntDefault(0);
                            if (id != 0)
                            {
                                OpenItems.Add(id);
                            }
                        }
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamOpenNotes)
                    {
                        // The same filtering as OpenItems applies here. Ids are not de-duplicated,
                        // so "4,4" adds 4 twice.
                        var items = StringsHelper.GetSettingsValue(text, 1).Split(',');
                        foreach (var item in items)
                        {
                            var id = item.ToIntDefault(0);
                            if (id != 0)
                            {
                                OpenNotes.Add(id);
                            }
                        }
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamLeftSectionOpen)
                    {
                        // LeftSectionOpen defaults to true. A line that is present with any text
                        // other than True turns it off, while a missing line keeps it on.
                        LeftSectionOpen = StringsHelper.GetSettingsValue(text, 1) == "True";
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamRightSectionOpen)
                    {
                        RightSectionOpen = StringsHelper.GetSettingsValue(text, 1) == "True";
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamExcludeFromBackups)
                    {
                        ExcludeFromBackups = StringsHelper.GetSettingsValue(text, 1) == "True";
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamIgnoreEmails)
                    {
                        IgnoreEmails = StringsHelper.GetSettingsValue(text, 1) == "True";
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamIgnoreMixedCaseWords)
                    {
                        IgnoreMixedCaseWords = StringsHelper.GetSettingsValue(text, 1) == "True";
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamIgnoreRepeatedWords)
                    {
                        IgnoreRepeatedWords = StringsHelper.GetSettingsValue(text, 1) == "True";
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamIgnoreUpperCaseWords)
                    {
                        IgnoreUpperCaseWords = StringsHelper.GetSettingsValue(text, 1) == "True";
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamIgnoreUris)
                    {
                        IgnoreUris = StringsHelper.GetSettingsValue(text, 1) == "True";
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamIgnoreWordsWithNumbers)
                    {
                        IgnoreWordsWithNumbers = StringsHelper.GetSettingsValue(text, 1) == "True";
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamSpellingAsYouType)
                    {
                        // A SpellingAsYouType line overrides the value the constructor derived
                        // from the culture, even when the dictionary is not one of the supported
                        // five.
                        SpellingAsYouType = StringsHelper.GetSettingsValue(text, 1) == "True";
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamAutoCorrect)
                    {
                        AutoCorrect = StringsHelper.GetSettingsValue(text, 1) == "True";
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamCapitaliseFirstLetter)
                    {
                        CapitaliseFirstLetter = StringsHelper.GetSettingsValue(text, 1) == "True";
                    }
                    else if (StringsHelper.GetSettingsValue(text, 0) == _ParamSpellingDictionary)
                    {
                        // The saved dictionary name is taken as it is, with none of the
                        // constructor's culture mapping, and SpellingAsYouType is not recomputed
                        // from it.
                        SpellingDictionary = StringsHelper.GetSettingsValue(text, 1);
                        // This flag records that the dictionary came from the file rather than
                        // from the culture. It is never written back.
                        SpellCheckerConfiguration = true;
                    }
                }
            }

            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
        }


        /// <summary>
        /// Writes all twenty keys in a fixed order that differs from the read order, which is fine
        /// because ReadSettingsFile matches by key. Empty lists are written as "OpenItems=", and on
        /// reading that gives one empty token, which is dropped as id 0. Enum values are written by
        /// name, such as OpenLeftSection=Manuscript.
        /// </summary>
        public void WriteSettingsFile(string file)
        {
            // Failures are logged rather than thrown, and the method returns nothing, so the
            // caller gets no signal that the save did not happen.
            try
            {


                // Booleans written with ToString produce "True" or "False", which matches the
                // exact comparison used when reading.
                GeneralHelper.WriteFile(
                    new List<string> { NewParam(_ParamRightSectionOpen, RightSectionOpen.ToString()),
                                       NewParam(_ParamLeftSectionOpen, LeftSectionOpen.ToString()),
                                       NewParam(_ParamExcludeFromBackups, BoolValue(ExcludeFromBackups)),
                                       
                                       NewParam(_ParamOpenLeftSection, OpenLeftSection.ToString()),
                                       NewParam(_ParamActiveItem, ActiveItemId.ToString()),
                                       NewParam(_ParamExpandedNote, ExpandedNote.ToString()),
                                       NewParam(_ParamLeftSectionWidth, LeftSectionWidth.ToString()),
                                       NewParam(_ParamRightSectionWidth, RightSectionWidth.ToString()),
                                       NewParam(_ParamOpenItems, string.Join(",", OpenItems.Select(n => n.ToString()).ToArray())),
                                       NewParam(_ParamOpenNotes, string.Join(",", OpenNotes.Select(n => n.ToString()).ToArray())),
                                       NewParam(_ParamIgnoreEmails, BoolValue(IgnoreEmails)),
                                       NewParam(_ParamCapitaliseFirstLetter, BoolValue(CapitaliseFirstLetter)),
                                       NewParam(_ParamAutoCorrect, BoolValue(AutoCorrect)),
                                       NewParam(_ParamIgnoreMixedCaseWords, BoolValue(IgnoreMixedCaseWords)),
                                       NewParam(_ParamIgnoreRepeatedWords, BoolValue(IgnoreRepeatedWords)),
                                       NewParam(_ParamIgnoreUpperCaseWords, BoolValue(IgnoreUpperCaseWords)),
                                       NewParam(_ParamIgnoreUris, BoolValue(IgnoreUris)),
                                       NewParam(_ParamIgnoreWordsWithNumbers, BoolValue(IgnoreWordsWithNumbers)),
                                       NewParam(_ParamSpellingAsYouType, BoolValue(SpellingAsYouType)),
                                       NewParam(_ParamSpellingDictionary, SpellingDictionary)
                    }, file);


            }

            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }


        }

    }

    /// <summary>
    /// Formats lines as name=value, which is the format ReadSettingsFile parses.
    /// </summary>
    public class SettingsBase
    {
        /// <summary>
        /// Joins the name and value with "=", so NewParam("ActiveItem", "12") gives ActiveItem=12.
        /// </summary>
        protected string NewParam(string name, string value)
        {
            return string.Format("{0}={1}", name, value);
        }
        /// <summary>
        /// Produces the same text as bool.ToString, so the values written with ToString and the
        /// values written through BoolValue are identical.
        /// </summary>
        protected string BoolValue(bool value)
        {
            if (value)
            {
                return "True";
            }

            return "False";
        }
    }
}
