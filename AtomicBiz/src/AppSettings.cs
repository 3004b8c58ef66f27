/*
 * Holds the editor's user preferences in memory and round-trips them through a text file of
 * Key=Value lines. ReadSettingsFile loads the lines, splits each with GetSettingsValue into a key
 * and a value, matches the key against the _Param string fields and converts the value with
 * helpers that fall back to a default. WriteSettingsFile turns every property back into a line
 * through the base-class NewParam and BoolValue and saves the list in one WriteFile call. Each
 * _Param field names its key in both directions, so the reader and writer must keep matching text
 * and matching value formats. Both file methods log exceptions instead of throwing them.
 */
using System;
using System.Collections.Generic;
using AtomicConst;
using AtomicConst.CustomExtensions;
using System.Drawing;

namespace AtomicBiz
{
    /// <summary>
    /// User preferences kept as Key=Value lines; the constructor sets every default and
    /// ReadSettingsFile overwrites only the keys present in the file.
    /// </summary>
    public class AppSettings : SettingsBase
    {
        //====Paragraph====>
        public string Alignment { get; set; }
        /// <summary>
        /// Indentations are floats read with ToFloatDefault(0), while the spacings below are ints
        /// read with StrToIntDef; changing a property's type means changing its converter in
        /// ReadSettingsFile to match.
        /// </summary>
        public float IndentationLeft { get; set; }
        public float IndentationRight { get; set; }
        public float IndentationFirstLine { get; set; }
        public int SpacingBefore { get; set; }
        public int SpacingAfter { get; set; }
        /// <summary>
        /// Free text copied verbatim in both directions, defaulting to "Multiple"; nothing checks
        /// it against a fixed set of names, so whatever the file holds is passed on as is.
        /// </summary>
        public string LineSpacing { get; set; }
        public float LineSpacingAt { get; set; }
        //<====Paragraph====

        //====ParagraphNotes====>
        public string AlignmentNotes { get; set; }
        /// <summary>
        /// Each Notes property mirrors the body-text property of the same name under its own key
        /// ending in "Notes", so the two paragraph sets are defaulted, read and written
        /// independently of each other.
        /// </summary>
        public float IndentationLeftNotes { get; set; }
        public float IndentationRightNotes { get; set; }
        public float IndentationFirstLineNotes { get; set; }
        public int SpacingBeforeNotes { get; set; }
        public int SpacingAfterNotes { get; set; }
        public string LineSpacingNotes { get; set; }
        public float LineSpacingAtNotes { get; set; }
        //<====ParagraphNotes====

        public bool SettingsFileRead { get; set; }

        /// <summary>
        /// The seven folder paths are plain strings; none of the code here checks that a stored
        /// folder still exists before it is used or saved.
        /// </summary>
        public string AddFileFolder { get; set; }

        public string AddImageFolder { get; set; }

        public string NewBookFolder { get; set; }

        public string BackupFolder { get; set; }

        public string ImportFolder { get; set; }

        public string ExportFolder { get; set; }

        /// <summary>
        /// Stored as its integer text; the constructor and the reader's fallback for an unparsable
        /// value both use 1.
        /// </summary>
        public int ExportExtension { get; set; }

        public string BrowseBookFolder { get; set; }

        /// <summary>
        /// Starts at 1.0 and is written with float ToString, so it shares the culture-dependent
        /// decimal separator noted in WriteSettingsFile.
        /// </summary>
        public float DocumentZoomFactor { get; set; }

        /// <summary>
        /// Stored under the key "Layout" as "Print" or "NoPrint" rather than as boolean text,
        /// unlike the other bool properties.
        /// </summary>
        public bool PrintLayout { get; set; }

        public bool Maximised { get; set; }

        /// <summary>
        /// SmartQuotes, EmDashes and Ellipses all start true and are stored as boolean text, each
        /// under a key equal to its property name.
        /// </summary>
        public bool SmartQuotes { get; set; }

        public bool EmDashes { get; set; }

        public bool Ellipses { get; set; }

        public bool SingleClickOpen { get; set; }

        /// <summary>
        /// Stored under the key "ScribblerSize" as "X,Y,Width,Height"; the constructor default is
        /// 5,5,1000,600.
        /// </summary>
        public Rectangle Size { get; set; }

        public Rectangle ManagerSize { get; set; }

        public string DefaultFont { get; set; }

        public float DefaultFontSize { get; set; }

        public string DefaultFontNotes { get; set; }

        public float DefaultFontSizeNotes { get; set; }

        public bool AutoBackup { get; set; }

        public string AutoBackupLocation { get; set; }

        public bool ShowStartPage { get; set; }

        public bool DarkTheme { get; set; }

        public bool DailyWordCount { get; set; }

        public bool SceneWordCount { get; set; }

        /// <summary>
        /// Kept as text exactly as read and never parsed as a date here; the constructor starts it
        /// as an empty string.
        /// </summary>
        public string LastUpdatedDate { get; set; }

        /// <summary>
        /// Key names for the file. Each is used once in ReadSettingsFile to match a line and once
        /// in WriteSettingsFile to build one, so editing a value here renames the key on disk, and
        /// a file saved with the old key will no longer be recognised and leaves that property at
        /// its default.
        /// </summary>
        readonly string _ParamAddFileFolder = "AddFileFolder";
        readonly string _ParamAddImageFolder = "AddImageFolder";
        readonly string _ParamNewBookFolder = "NewBookFolder";
        readonly string _ParamBrowseBookFolder = "BrowseBookFolder";
        readonly string _ParamBackupFolder = "BackupFolder";
        readonly string _ParamExportFolder = "ExportFolder";
        readonly string _ParamImportFolder = "ImportFolder";
        readonly string _ParamExportExtension = "ExportExtension";
        readonly string _ParamDocumentZoomFactor = "DocumentZoomFactor";
        /// <summary>
        /// Keys do not always match property names: Layout feeds PrintLayout and ScribblerSize
        /// feeds Size, so trace a key through these fields rather than by the property name.
        /// </summary>
        readonly string _ParamLayout = "Layout";
        readonly string _ParamScribblerMaximised = "Maximised";
        readonly string _ParamScribblerSize = "ScribblerSize";
        readonly string _ParamManagerSize = "ManagerSize";
        readonly string _ParamDefaultFont = "DefaultFont";
        readonly string _ParamDefaultFontSize = "DefaultFontSize";
        readonly string _ParamDefaultFontNotes = "DefaultFontNotes";
        readonly string _ParamDefaultFontSizeNotes = "DefaultFontSizeNotes";
        readonly string _ParamSmartQuotes = "SmartQuotes";
        readonly string _ParamEmDashes = "EmDashes";
        readonly string _ParamEllipses = "Ellipses";
        readonly string _ParamAutoBackup = "AutoBackup";
        readonly string _ParamAutoBackupLocation = "AutoBackupLocation";
        readonly string _ParamSingleClickOpen = "SingleClickOpen";
        readonly string _ParamShowStartPage = "ShowStartPage";
        readonly string _ParamDarkTheme = "DarkTheme";
        readonly string _ParamDailyWordCount = "DailyWordCount";
        readonly string _ParamSceneWordCount = "SceneWordCount";
        readonly string _ParamLastUpdatedDate = "LastUpdatedDate";

        /// <summary>
        /// Body-text paragraph keys; the block below uses the same names with a "Notes" suffix, and
        /// since matching uses string equality, a key in the file must match exactly, including
        /// case.
        /// </summary>
        readonly string _ParamAlignment = "Alignment";
        readonly string _ParamIndentationLeft = "IndentationLeft";
        readonly string _ParamIndentationRight = "IndentationRight";
        readonly string _ParamIndentationFirstLine = "IndentationFirstLine";
        readonly string _ParamSpacingBefore = "SpacingBefore";
        readonly string _ParamSpacingAfter = "SpacingAfter";
        readonly string _ParamLineSpacing = "LineSpacing";
        readonly string _ParamLineSpacingAt = "LineSpacingAt";

        readonly string _ParamAlignmentNotes = "AlignmentNotes";
        readonly string _ParamIndentationLeftNotes = "IndentationLeftNotes";
        readonly string _ParamIndentationRightNotes = "IndentationRightNotes";
        readonly string _ParamIndentationFirstLineNotes = "IndentationFirstLineNotes";
        readonly string _ParamSpacingBeforeNotes = "SpacingBeforeNotes";
        readonly string _ParamSpacingAfterNotes = "SpacingAfterNotes";
        readonly string _ParamLineSpacingNotes = "LineSpacingNotes";
        readonly string _ParamLineSpacingAtNotes = "LineSpacingAtNotes";

        /// <summary>
        /// Sets every property except ManagerSize, AutoBackupLocation and SettingsFileRead, so a
        /// fresh instance already has usable values for the rest before any file is read.
        /// </summary>
        public AppSettings()
        {
            // The two book folders start in the documents folder and the other five folders in the
            // home folder, both obtained through GetOsFolder.
            NewBookFolder = AtomicConst.GeneralHelper.GetOsFolder(AtomicConst.OsFolders.MyDocuments);
            BrowseBookFolder = AtomicConst.GeneralHelper.GetOsFolder(AtomicConst.OsFolders.MyDocuments);
            
            BackupFolder = AtomicConst.GeneralHelper.GetOsFolder(AtomicConst.OsFolders.Home);
            ExportFolder = AtomicConst.GeneralHelper.GetOsFolder(AtomicConst.OsFolders.Home);
            ImportFolder = AtomicConst.GeneralHelper.GetOsFolder(AtomicConst.OsFolders.Home);
            AddFileFolder = AtomicConst.GeneralHelper.GetOsFolder(AtomicConst.OsFolders.Home);
            AddImageFolder = AtomicConst.GeneralHelper.GetOsFolder(AtomicConst.OsFolders.Home);

            DocumentZoomFactor = 1.0f;
            PrintLayout = true;
            ExportExtension = 1;
            Maximised = true;

            AutoBackup = false;
            SingleClickOpen = false;
            ShowStartPage = true;
            DarkTheme = false;
            DailyWordCount = true;
            SceneWordCount = true;
            LastUpdatedDate = string.Empty;
            Size = new Rectangle(5, 5, 1000, 600);

            DefaultFont = "Calibri";
            DefaultFontSize = 11;

            SmartQuotes = true;
            EmDashes = true;
            Ellipses = true;

            Alignment = "Left";
            IndentationLeft = 0;
            IndentationRight = 0;
            IndentationFirstLine = 0;
            SpacingBefore = 0;
            SpacingAfter = 0;
            LineSpacing = "Multiple";
            LineSpacingAt = 1.08f;

            //Same as above but font default Notes
            DefaultFontNotes = "Calibri";
            DefaultFontSizeNotes = 10;

            // Identical to the body-text paragraph defaults above, so at start the two sets differ
            // only in font size, 10 here against 11.
            AlignmentNotes = "Left";
            IndentationLeftNotes = 0;
            IndentationRightNotes = 0;
            IndentationFirstLineNotes = 0;
            SpacingBeforeNotes = 0;
            SpacingAfterNotes = 0;
            LineSpacingNotes = "Multiple";
            LineSpacingAtNotes = 1.08f;
        }

        /// <summary>
        /// Reads into the current instance rather than building a new one, so it relies on the
        /// constructor for keys the file lacks; calling it twice layers the second file over the
        /// first.
        /// </summary>
        public void ReadSettingsFile(string file)
        {
            try
            {
                // Filled by LoadFile with one string per line; with no lines the loop below does
                // nothing.
                List<string> sl = new List<string>();

                // If LoadFile throws, the catch below logs it and every property keeps its value,
                // with SettingsFileRead unchanged from before the call, which is false on a fresh
                // instance.
                AtomicConst.GeneralHelper.LoadFile(sl, file);

                // True only when the file yielded at least one line, so a missing or empty file
                // leaves every constructor default in place and this flag false.
                SettingsFileRead = (sl.Count > 0);

                // A line whose key matches none of the branches falls through to the end of the
                // loop and is ignored, so unknown or retired keys in an older file cause no error.
                foreach (string s in sl)
                {
                    // Each key ends with continue, so a line is applied at most once; if a key
                    // appears twice, the later line wins.
                    if (s.GetSettingsValue(0) == _ParamNewBookFolder)
                    {
                        // Folder paths are stored exactly as GetSettingsValue returns them, with
                        // no check that the folder exists.
                        NewBookFolder = s.GetSettingsValue(1);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamBrowseBookFolder)
                    {
                        BrowseBookFolder = s.GetSettingsValue(1);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamBackupFolder)
                    {
                        BackupFolder = s.GetSettingsValue(1);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamExportFolder)
                    {
                        ExportFolder = s.GetSettingsValue(1);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamImportFolder)
                    {
                        ImportFolder = s.GetSettingsValue(1);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamAddFileFolder)
                    {
                        AddFileFolder = s.GetSettingsValue(1);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamAddImageFolder)
                    {
                        AddImageFolder = s.GetSettingsValue(1);
                        continue;
                    }
                
                    if (s.GetSettingsValue(0) == _ParamExportExtension)
                    {
                        // Unparsable values fall back to the same defaults the constructor uses, 1
                        // here and for the zoom factor.
                        ExportExtension = s.GetSettingsValue(1).ToIntDefault(1);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamDocumentZoomFactor)
                    {
                        DocumentZoomFactor = s.GetSettingsValue(1).ToFloatDefault(1);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamLayout)
                    {
                        // Only the exact text "Print" selects print layout; any other value,
                        // including a different case, turns it off.
                        PrintLayout = (s.GetSettingsValue(1) == "Print");
                        continue;
                    }
                
                    if (s.GetSettingsValue(0) == _ParamScribblerMaximised)
                    {
                        // Booleans match the literal "True" only, so "true" or "1" read as false;
                        // the writer produces the matching text through BoolValue.
                        Maximised = (s.GetSettingsValue(1) == "True");
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamSmartQuotes)
                    {
                        SmartQuotes = (s.GetSettingsValue(1) == "True");
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamEmDashes)
                    {
                        EmDashes = (s.GetSettingsValue(1) == "True");
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamEllipses)
                    {
                        Ellipses = (s.GetSettingsValue(1) == "True");
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamAutoBackup)
                    {
                        AutoBackup = (s.GetSettingsValue(1) == "True");
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamAutoBackupLocation)
                    {
                        AutoBackupLocation = s.GetSettingsValue(1);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamSingleClickOpen)
                    {
                        SingleClickOpen = (s.GetSettingsValue(1) == "True");
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamShowStartPage)
                    {
                        ShowStartPage = (s.GetSettingsValue(1) == "True");
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamDarkTheme)
                    {
                        DarkTheme = (s.GetSettingsValue(1) == "True");
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamDailyWordCount)
                    {
                        DailyWordCount = (s.GetSettingsValue(1) == "True");
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamSceneWordCount)
                    {
                        SceneWordCount = (s.GetSettingsValue(1) == "True");
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamLastUpdatedDate)
                    {
                        LastUpdatedDate = s.GetSettingsValue(1);
                        continue;
                    }

                    //==>Start body text
                    if (s.GetSettingsValue(0) == _ParamDefaultFont)
                    {
                        // Font names are copied as text; nothing here checks them against the
                        // installed fonts.
                        DefaultFont = s.GetSettingsValue(1);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamDefaultFontSize)
                    {
                        // An unparsable size such as "big" gives 11, the same as the constructor
                        // default; the notes size below falls back to 10 in the same way.
                        DefaultFontSize = s.GetSettingsValue(1).ToFloatDefault(11);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamDefaultFontNotes)
                    {
                        DefaultFontNotes = s.GetSettingsValue(1);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamDefaultFontSizeNotes)
                    {
                        DefaultFontSizeNotes = s.GetSettingsValue(1).ToFloatDefault(10);
                        continue;
                    }
                    //<==End

                    if (s.GetSettingsValue(0) == _ParamScribblerSize)
                    {
                        // Expects "X,Y,Width,Height", e.g. "5,5,1000,600"; any other number of
                        // parts leaves the previous rectangle unchanged.
                        string[] sba = s.GetSettingsValue(1).Split(',');
                        // A trailing comma, as in "5,5,1000,600,", splits into five parts, so that
                        // value is ignored and Size keeps what it had.
                        if (sba.Length == 4)
                        {
                            // Each bad part defaults alone: "a,b,c,d" gives 0,0,1000,600.
                            Size = new Rectangle(sba[0].ToIntDefault(0), sba[1].ToIntDefault(0), sba[2].ToIntDefault(1000), sba[3].ToIntDefault(600));
                        }

                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamManagerSize)
                    {
                        // Parsed exactly like Size, including the 1000 and 600 fallbacks for a bad
                        // width or height, so "1,2,x,y" gives 1,2,1000,600 even though ManagerSize
                        // itself starts empty.
                        string[] sba = s.GetSettingsValue(1).Split(',');
                        if (sba.Length == 4)
                        {
                            // ManagerSize has no constructor default, so without a valid line it
                            // stays an empty rectangle of 0,0,0,0.
                            ManagerSize = new Rectangle(sba[0].ToIntDefault(0), sba[1].ToIntDefault(0), sba[2].ToIntDefault(1000), sba[3].ToIntDefault(600));
                        }
                        
                        continue;
                    }

                    //==>Start body text paragraph
                    if (s.GetSettingsValue(0) == _ParamAlignment)
                    {
                        // Stored as a text name such as "Left" and not validated here; the notes
                        // alignment below is handled the same way.
                        Alignment = s.GetSettingsValue(1);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamIndentationLeft)
                    {
                        // Bad indentation text falls back to 0, which equals the constructor
                        // default for each indentation.
                        IndentationLeft = s.GetSettingsValue(1).ToFloatDefault(0);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamIndentationRight)
                    {
                        IndentationRight = s.GetSettingsValue(1).ToFloatDefault(0);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamIndentationFirstLine)
                    {
                        IndentationFirstLine = s.GetSettingsValue(1).ToFloatDefault(0);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamSpacingBefore)
                    {
                        // Spacing uses StringsHelper.StrToIntDef rather than the ToIntDefault
                        // extension used for ExportExtension and the rectangles; both spacings
                        // fall back to 0, matching the constructor.
                        SpacingBefore = AtomicConst.StringsHelper.StrToIntDef(s.GetSettingsValue(1), 0);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamSpacingAfter)
                    {
                        SpacingAfter = AtomicConst.StringsHelper.StrToIntDef(s.GetSettingsValue(1), 0);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamLineSpacing)
                    {
                        LineSpacing = s.GetSettingsValue(1);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamLineSpacingAt)
                    {
                        // A bad line spacing falls back to 0, not the constructor default of 1.08.
                        LineSpacingAt = s.GetSettingsValue(1).ToFloatDefault(0);
                        continue;
                    }
                    //<==End

                    //==>Start notes paragraph
                    if (s.GetSettingsValue(0) == _ParamAlignmentNotes)
                    {
                        // The notes block repeats the body-text parsing with identical fallbacks,
                        // so a change to one block needs the same change in the other to keep the
                        // two sets consistent.
                        AlignmentNotes = s.GetSettingsValue(1);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamIndentationLeftNotes)
                    {
                        IndentationLeftNotes = s.GetSettingsValue(1).ToFloatDefault(0);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamIndentationRightNotes)
                    {
                        IndentationRightNotes = s.GetSettingsValue(1).ToFloatDefault(0);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamIndentationFirstLineNotes)
                    {
                        IndentationFirstLineNotes = s.GetSettingsValue(1).ToFloatDefault(0);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamSpacingBeforeNotes)
                    {
                        SpacingBeforeNotes = AtomicConst.StringsHelper.StrToIntDef(s.GetSettingsValue(1), 0);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamSpacingAfterNotes)
                    {
                        SpacingAfterNotes = AtomicConst.StringsHelper.StrToIntDef(s.GetSettingsValue(1), 0);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamLineSpacingNotes)
                    {
                        LineSpacingNotes = s.GetSettingsValue(1);
                        continue;
                    }

                    if (s.GetSettingsValue(0) == _ParamLineSpacingAtNotes)
                    {
                        LineSpacingAtNotes = s.GetSettingsValue(1).ToFloatDefault(0);
                        continue;
                    }
                    //<==End
                }
            }
            catch (Exception e)
            {
                // A failure part way through leaves the keys read so far applied and the rest at
                // their prior values.
                AtomicConst.Logger.LogException(e, true);
            }
        }

        /// <summary>
        /// Writes every key the reader knows; key order does not matter to the
        /// reader since each line is matched by name.
        /// </summary>
        public void WriteSettingsFile(string file)
        {
            // Any exception while building or saving the list is logged and swallowed, so a caller
            // cannot tell from this method whether the file was written.
            try
            {
                // Lines are collected in memory first and handed to WriteFile only at the end, so
                // an exception while formatting a value stops before the file is touched.
                List<string> sl = new List<string>();

                sl.Add(NewParam(_ParamNewBookFolder, NewBookFolder));
                sl.Add(NewParam(_ParamBrowseBookFolder, BrowseBookFolder));
                sl.Add(NewParam(_ParamBackupFolder, BackupFolder));
                sl.Add(NewParam(_ParamExportFolder, ExportFolder));
                sl.Add(NewParam(_ParamImportFolder, ImportFolder));
                sl.Add(NewParam(_ParamAddFileFolder, AddFileFolder));
                sl.Add(NewParam(_ParamAddImageFolder, AddImageFolder));
                sl.Add(NewParam(_ParamExportExtension, ExportExtension.ToString()));
                // Floats are written with the current culture, so a comma decimal separator may be
                // saved; reading back relies on ToFloatDefault accepting that form, otherwise it
                // falls to its default.
                sl.Add(NewParam(_ParamDocumentZoomFactor, DocumentZoomFactor.ToString()));
                // Writes the same "Print" text the reader tests for; if either literal changes
                // without the other, print layout reads back as off after a save.
                sl.Add(NewParam(_ParamLayout, (PrintLayout ? "Print" : "NoPrint")));
                sl.Add(NewParam(_ParamScribblerMaximised, BoolValue(Maximised)));
                sl.Add(NewParam(_ParamSmartQuotes, BoolValue(SmartQuotes)));
                sl.Add(NewParam(_ParamEmDashes, BoolValue(EmDashes)));
                sl.Add(NewParam(_ParamEllipses, BoolValue(Ellipses)));
                sl.Add(NewParam(_ParamAutoBackup, BoolValue(AutoBackup)));
                sl.Add(NewParam(_ParamSingleClickOpen, BoolValue(SingleClickOpen)));
                sl.Add(NewParam(_ParamShowStartPage, BoolValue(ShowStartPage)));
                sl.Add(NewParam(_ParamDarkTheme, BoolValue(DarkTheme)));
                sl.Add(NewParam(_ParamDailyWordCount, BoolValue(DailyWordCount)));
                sl.Add(NewParam(_ParamSceneWordCount, BoolValue(SceneWordCount)));
                sl.Add(NewParam(_ParamLastUpdatedDate, LastUpdatedDate));
                // AutoBackupLocation has no constructor default, so it is written from null until
                // it is read or set.
                sl.Add(NewParam(_ParamAutoBackupLocation, AutoBackupLocation));
                
                //==>Start body text
                sl.Add(NewParam(_ParamDefaultFont, DefaultFont));
                // Font sizes, indentations and line spacings use the same float ToString as the
                // zoom factor, so they share its culture behaviour when read back.
                sl.Add(NewParam(_ParamDefaultFontSize, DefaultFontSize.ToString()));
                sl.Add(NewParam(_ParamDefaultFontNotes, DefaultFontNotes));
                sl.Add(NewParam(_ParamDefaultFontSizeNotes, DefaultFontSizeNotes.ToString()));
                //==>End

                //==>Body text paragraph
                sl.Add(NewParam(_ParamAlignment, Alignment));
                sl.Add(NewParam(_ParamIndentationLeft, IndentationLeft.ToString()));
                sl.Add(NewParam(_ParamIndentationRight, IndentationRight.ToString()));
                sl.Add(NewParam(_ParamIndentationFirstLine, IndentationFirstLine.ToString()));
                // Spacing values are ints, so their text has no decimal separator and reads back
                // unchanged through StrToIntDef.
                sl.Add(NewParam(_ParamSpacingBefore, SpacingBefore.ToString()));
                sl.Add(NewParam(_ParamSpacingAfter, SpacingAfter.ToString()));
                sl.Add(NewParam(_ParamLineSpacing, LineSpacing));
                sl.Add(NewParam(_ParamLineSpacingAt, LineSpacingAt.ToString()));
                //==>End

                //==>Start notes paragraph
                sl.Add(NewParam(_ParamAlignmentNotes, AlignmentNotes));
                sl.Add(NewParam(_ParamIndentationLeftNotes, IndentationLeftNotes.ToString()));
                sl.Add(NewParam(_ParamIndentationRightNotes, IndentationRightNotes.ToString()));
                sl.Add(NewParam(_ParamIndentationFirstLineNotes, IndentationFirstLineNotes.ToString()));
                sl.Add(NewParam(_ParamSpacingBeforeNotes, SpacingBeforeNotes.ToString()));
                sl.Add(NewParam(_ParamSpacingAfterNotes, SpacingAfterNotes.ToString()));
                sl.Add(NewParam(_ParamLineSpacingNotes, LineSpacingNotes));
                sl.Add(NewParam(_ParamLineSpacingAtNotes, LineSpacingAtNotes.ToString()));
                //==>End

                string rectangle = String.Format("{0},{1},{2},{3}", Size.X, Size.Y, Size.Width, Size.Height);

                // With the default Size the value written is 5,5,1000,600, which the reader splits
                // on commas back into the same four numbers.
                sl.Add(NewParam(_ParamScribblerSize, rectangle));

                // An unset ManagerSize writes 0,0,0,0; those are four valid parts, so on reading
                // back the empty rectangle survives instead of turning into the 1000 by 600
                // fallback.
                string rectangleManager = String.Format("{0},{1},{2},{3}", ManagerSize.X, ManagerSize.Y, ManagerSize.Width, ManagerSize.Height);

                sl.Add(NewParam(_ParamManagerSize, rectangleManager));

                AtomicConst.GeneralHelper.WriteFile(sl, file);
            }
            catch (Exception e)
            {
                AtomicConst.Logger.LogException(e, true);
            }
        }
    }
}
