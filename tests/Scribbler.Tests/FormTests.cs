/*
 * Drives the main window through the FormTestBase helpers. Each test opens the sample book and
 * acts on it by calling the window's private handlers and fields by name. It then checks the
 * trees, tabs, note panels, settings and database that result. A dialog a handler shows must be
 * answered ahead of time, so Answer is always called before the click that shows it. Reopen closes
 * the window and starts the book again, which checks that what was saved comes back after a
 * restart. Item ids come from the sample book: 8 is looked up in the fragments tree, every other
 * id in the manuscript tree.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AtomicBiz;
using AtomicBiz.Recent_Books;
using AtomicBiz.View_Models;
using AtomicConst;
using AtomicService;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using Scribbler.Code.Managers;
using Scribbler.Code.Notes;
using Scribbler.Forms;
using Xunit;

namespace Scribbler.Tests
{
    /// <summary>
    /// Covers program start: the lock that keeps a book from being opened twice, and which book
    /// opens when none is named.
    /// </summary>
    public class StartTests : FormTestBase
    {
        [Fact]
        public void MainRunsTheBookRefusesItTwiceAndReleasesItOnExit()
        {
            // Program.Main runs the message loop and does not return until the window closes, so
            // the second open has to run from a timer tick on that loop.
            string file = SampleBook();
            bool refused = false;
            var closer = new Timer { Interval = 300 };
            closer.Tick += (s, e) =>
            {
                // Stopped first so the tick runs only once.
                closer.Stop();
                // The refusal shows a message, so its OK is queued before the call; otherwise
                // OpenBook would wait on the dialog.
                Answer(Press("OK"));
                // The running Main holds the book's lock, so a second OpenBook must give null.
                refused = Program.OpenBook(new[] { file }) == null;
                // Closing the one main window lets Main return to the asserts below.
                Application.OpenForms.OfType<ScribblerForm>().Single().Close();
            };
            closer.Start();
            Program.Main(new[] { file });
            Assert.True(refused);
            // Once Main has returned, the lock file is gone and the folder no longer reads as
            // locked.
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(file), LockFile.FileName)));
            Assert.False(LockFile.IsProjectLocked(Path.GetDirectoryName(file)));

            // A folder with no book in it: opening must fail with an error and leave no lock file
            // behind.
            string empty = NewFolder(), message = null;
            Answer(Read(t => message = t));
            Assert.Null(Program.OpenBook(new[] { empty + "\\atomic.scribbler" }));
            // Read joins the dialog's text and its controls' texts with '|'; here that is exactly
            // the caption Error and the OK button.
            Assert.Equal("Error|OK", message);
            Assert.False(File.Exists(Path.Combine(empty, LockFile.FileName)));
        }

        [Fact]
        public void WithoutABookTheMostRecentOpensElseANewOne()
        {
            string file = SampleBook();
            // This resolves to the class's own Open(string), so no fresh app settings are saved
            // first; with no file given, the sample just made is the book that opens.
            Open(null);
            Assert.Equal(Path.GetDirectoryName(file), Book.GetInstance().BookFolder);
            Form.Close();
            // The lock has to go before the next open, as Reopen does.
            LockFile.DeleteLockFile();

            // With the recent books list deleted, no book is known, so a new one is made under
            // NewBookFolder.
            File.Delete(Path.Combine(Root, "config", "Scribbler", "recentbooks.txt"));
            string folder = NewFolder();
            var settings = new SettingsService();
            var app = settings.LoadAppSettings();
            app.NewBookFolder = folder;
            settings.SaveAppSettings(app);
            // Called directly rather than through the base Open, so the NewBookFolder saved just
            // above is kept.
            Form = Program.OpenBook(new string[0]);
            // The new book gets the folder and name 'new book' inside the chosen folder.
            Assert.Equal(Path.Combine(folder, "new book"), Book.GetInstance().BookFolder);
            Assert.Equal("new book", Field<ScribblerViewModel>("_viewModel").BookName);
        }

        /// <summary>
        /// Within this class it hides the base Open, opening a book without writing app settings
        /// first.
        /// </summary>
        private void Open(string file)
        {
            Form = Program.OpenBook(file == null ? new string[0] : new[] { file });
        }
    }

    /// <summary>
    /// Covers the editing area: document tabs, note panels, saving, search, zoom and word counts.
    /// </summary>
    public class DocumentTests : FormTestBase
    {
        /// <summary>
        /// Fetched through reflection on each use, so after Reopen they point at the new window's
        /// objects.
        /// </summary>
        private DocumentPages Pages => Field<DocumentPages>("_wpPages");
        private NotePanels Notes => Field<NotePanels>("_notePanels");

        [Fact]
        public void ItemsOpenPerClickSettingAreSavedAndReopened()
        {
            Open();
            var tree = Field<TreeList>("treeListManuscript");
            // A single click opens nothing while SingleClickOpen is off.
            Call("TreeNodeClick", tree, new TreeNodeMouseClickEventArgs(Node(tree, 5), MouseButtons.Left, 1, 0, 0));
            Assert.Null(Pages.Find(5));
            // Tabs follow the opening order, and item 7 opens as a note panel, not a page.
            OpenItems(6, 5, 7);
            Assert.Equal(new[] { 6, 5 }, Pages.All.Select(p => p.PageItemDetails.ID));
            Assert.Equal(7, Notes.Find(7).PageItemDetails.ID);
            // Type marks the box modified, so saveDocsEvent writes it, to the item id plus .rtf in
            // the documents folder.
            Type(Pages.Find(5).RichEdit, " four");
            Click("saveDocsEvent");
            Assert.EndsWith("three\n four", BookService.DocumentText(Book.GetInstance().DocumentsFolder + "\\5.rtf").TrimEnd());

            // After the restart the same tabs, the active tab and the note come back.
            Reopen();
            Assert.Equal(new[] { 6, 5 }, Pages.All.Select(p => p.PageItemDetails.ID));
            Assert.Equal(5, Pages.ActivePage.PageItemDetails.ID);
            Assert.NotNull(Notes.Find(7));

            // Saving SingleClickOpen as on is enough for the very next single click to open item
            // 8.
            var settings = new SettingsService();
            var app = settings.LoadAppSettings();
            app.SingleClickOpen = true;
            settings.SaveAppSettings(app);
            Call("TreeNodeClick", Field<TreeList>("treeListFragments"), new TreeNodeMouseClickEventArgs(Node(Field<TreeList>("treeListFragments"), 8), MouseButtons.Left, 1, 0, 0));
            Assert.NotNull(Pages.Find(8));
        }

        [Fact]
        public void DeleteTakesTheItemWithItsChildrenTabsNotesRecentAndResults()
        {
            Open();
            // Deleting item 4 must take 5, 6 and 7 with it, while fragment 8 stays.
            OpenItems(5, 7, 8);
            // Tab 5 is made active so that removing it forces another page to become the active
            // one.
            Field<DevExpress.XtraTab.XtraTabControl>("xtraTabControlWordProcessor").SelectedTabPage = Pages.Find(5).TabPage;
            Field<TextBox>("searchBox").Text = "o";
            // Search results are filled first so the delete has results to clear.
            Call("FindInProject", "o");
            var tree = Field<TreeList>("treeListManuscript");
            tree.FocusedNode = Node(tree, 4);
            // The delete asks for confirmation; Yes is queued before the click.
            Answer(Press("Yes"));
            Click("DeleteItemClick");
            // Only node 1 is left in the manuscript tree.
            Assert.Equal(new[] { 1 }, tree.GetNodeList().Select(n => ((TreeItemViewModel)tree.GetDataRecordByNode(n)).ID));
            Assert.Equal(new[] { 8 }, Pages.All.Select(p => p.PageItemDetails.ID));
            Assert.True(Pages.ActivePage.TabPage.Visible);
            Assert.Equal(0, Notes.NotesCount);
            Assert.Equal(new[] { 8 }, Field<ScribblerViewModel>("_viewModel").RecentTree.Select(i => i.ID));
            Assert.Empty(Field<System.Collections.Generic.List<SearchItemViewModel>>("_documentSearchResults"));
            // Item 6, a child that was never opened, is gone from the database too.
            Assert.Null(AtomicDb.Get.ItemDetails(6));
        }

        [Fact]
        public void DropsFollowTheRulesAndSaveTheNewParent()
        {
            SampleBook();
            // A second chapter under item 1 is inserted before the form opens, so it is in the
            // tree when it loads.
            AtomicDb.Db.Execute("INSERT INTO items (id, parent_id, item_type, item_section, caption, tree_position) VALUES (10, 1, @p0, 0, 'Chapter two', 1)", (int)ItemType.Chapter);
            Open(Book.GetInstance().BookFolder + "\\atomic.scribbler");
            var tree = Field<TreeList>("treeListManuscript");
            var drag = new BeforeDragNodeEventArgs { Node = Node(tree, 1) };
            // Item 1, the top node, cannot be dragged.
            Call("BeforeDragNode", tree, drag);
            Assert.False(drag.CanDrag);
            // Dropping chapter 10 onto scene 5 does not nest it: the chapter stays at level 1.
            tree.DropNode(Node(tree, 10), Node(tree, 5));
            // Dropping scene 6 onto scene 7 leaves it under its parent 4.
            tree.DropNode(Node(tree, 6), Node(tree, 7));
            Assert.Equal(1, Node(tree, 10).Level);
            Assert.Equal(4, ((TreeItemViewModel)tree.GetDataRecordByNode(Node(tree, 6).ParentNode)).ID);

            // Dropped onto a chapter, the scene moves under it, and LoadViewModel reads the new
            // parent back from the database.
            tree.DropNode(Node(tree, 6), Node(tree, 10));
            Assert.Equal(10, ((TreeItemViewModel)tree.GetDataRecordByNode(Node(tree, 6).ParentNode)).ID);
            Assert.Equal(10, new BookService().LoadViewModel().ContentTree.Single(i => i.ID == 6).ParentId);
        }

        [Fact]
        public void TabsCloseToTheRightToTheLeftAndAllButThis()
        {
            Open();
            OpenItems(5, 6, 8);
            var tabs = Field<DevExpress.XtraTab.XtraTabControl>("xtraTabControlWordProcessor");
            tabs.SelectedTabPage = Pages.Find(6).TabPage;
            // With 5, 6 and 8 open and 6 selected, closing to the right removes only 8.
            Click("closeAllToRightClick");
            Assert.Equal(new[] { 5, 6 }, Pages.All.Select(p => p.PageItemDetails.ID));
            // Closing to the left then removes 5, leaving 6.
            Click("closeAllToLeftClick");
            Assert.Equal(new[] { 6 }, Pages.All.Select(p => p.PageItemDetails.ID));
            OpenItems(5, 8);
            tabs.SelectedTabPage = Pages.Find(5).TabPage;
            Click("closeAllButThisClick");
            Assert.Equal(new[] { 5 }, Pages.All.Select(p => p.PageItemDetails.ID));
            // The status bar shows the word count of 5, the page left open.
            Assert.Equal("Words: 3", Field<BarStaticItem>("wordCountText").Caption);

            // Dragging the last tab over the first document tab puts it there; the start page stays first.
            OpenItems(6, 8);
            // A screen point 5 pixels inside a tab's corner; index 0 is the start page, so
            // documents sit at 1 to 3.
            Point Centre(int index) => tabs.PointToScreen(new Point(tabs.GetTabRect(index).X + 5, tabs.GetTabRect(index).Y + 5));
            // Index 3 is item 8. MouseEventArgs takes client coordinates and DragEventArgs takes
            // screen ones, which is why one point is converted back.
            var last = tabs.PointToClient(Centre(3));
            Call("TabControlMouseDown", tabs, new MouseEventArgs(MouseButtons.Left, 1, last.X, last.Y, 0));
            Call("TabControlDragOver", tabs, new DragEventArgs(null, 0, Centre(1).X, Centre(1).Y, DragDropEffects.Move, DragDropEffects.None));
            // Carrying on over the start page does not move the tab past it.
            Call("TabControlDragOver", tabs, new DragEventArgs(null, 0, Centre(0).X, Centre(0).Y, DragDropEffects.Move, DragDropEffects.None));
            Assert.Equal(new[] { 8, 5, 6 }, tabs.TabPages.Select(t => Pages.GetPage(t)).Where(p => p != null).Select(p => p.PageItemDetails.ID));
            // The moved tab is the only visible page.
            Assert.Equal(new[] { Pages.Find(8).TabPage }, tabs.TabPages.Where(t => t.Visible));
        }

        [Fact]
        public void TypedQuotesAndDashesAreKeptThroughASave()
        {
            Open();
            OpenItems(6);
            var box = Pages.Find(6).RichEdit;
            // The caret goes to the end so each character lands after the existing text.
            box.Select(box.TextLength, 0);
            foreach (char c in " \"No\" --")
            {
                var e = new KeyPressEventArgs(c);
                // TypeCharacter may handle the key itself; keys it leaves unhandled are inserted
                // as a plain key press would insert them.
                Code.WordProcessorHelper.TypeCharacter(box, e);
                if (!e.Handled)
                {
                    box.SelectedText = c.ToString();
                }
            }

            // Marked modified so that closing the window in Reopen saves the text.
            box.Modified = true;
            Reopen();
            // Straight quotes have become curly ones and -- an em dash, and both survive the save
            // and reload.
            Assert.EndsWith("\u201CNo\u201D \u2014", Pages.Find(6).RichEdit.Text.TrimEnd());
        }

        [Fact]
        public void ZoomReachesEveryPageAndNote()
        {
            Open();
            OpenItems(5, 6, 7);
            Click("ZoomInClick");
            // One step in sets every page and note to 1.1.
            Assert.All(Pages.All.Concat(Notes.All), p => Assert.Equal(1.1f, p.RichEdit.ZoomFactor));
            Type(Pages.Find(5).RichEdit, "\nfour");
            Click("saveDocsEvent");
            // The saved RTF uses one \fs font size throughout, so the zoom does not leak into text
            // typed while zoomed.
            Assert.Single(Regex.Matches(File.ReadAllText(Pages.Find(5).FileName), @"\\fs\d+").Cast<Match>().Select(m => m.Value).Distinct());
            Click("ZoomOutClick");
            // Two steps out from 1.1 reach 0.9.
            Click("ZoomOutClick");
            Assert.All(Pages.All.Concat(Notes.All), p => Assert.Equal(0.9f, p.RichEdit.ZoomFactor));
            // One step back in.
            Click("ZoomInClick");
        }

        [Fact]
        public void WordCountsOfThePageManuscriptAndFragments()
        {
            Open();
            OpenItems(5);
            string page = null, manuscript = null, fragments = null;
            // Three dialogs, one per click, read in the order the clicks show them.
            Answer(Read(t => page = t), Read(t => manuscript = t), Read(t => fragments = t));
            Click("pageWordCountClick");
            Click("manuscriptWordCountClick");
            Click("fragmentsWordCountClick");
            // Page 5 has 3 words, the manuscript 5 and the fragments 1.
            Assert.Contains("Words: 3", page);
            Assert.Contains("Words: 5", manuscript);
            Assert.Contains("Words: 1", fragments);
        }

        [Fact]
        public void PasteKeepsOnlyTheText()
        {
            Open();
            OpenItems(5);
            Clipboard.SetText("pasted");
            // The text goes into the active page, item 5.
            Click("PastePlainTextClick");
            Assert.Contains("pasted", Pages.Find(5).RichEdit.Text);
        }

        [Fact]
        public void SearchFindsPerSectionAndOpensTheResult()
        {
            Open();
            // Setting SearchAllBtn down before the click has the search cover both documents and
            // fragments.
            Field<BarButtonItem>("SearchAllBtn").Down = true;
            Click("FindInProjectClick");
            // Starting a search brings the left search tab forward.
            Assert.Same(Field<DevExpress.XtraTab.XtraTabPage>("xtraTabPageSearch"), Field<DevExpress.XtraTab.XtraTabControl>("xtraTabControlLeft").SelectedTabPage);
            // The upper-case SIX still finds the fragment's 'six'; no document result is listed.
            Call("FindInProject", "SIX");
            Assert.Empty(Field<System.Collections.Generic.List<SearchItemViewModel>>("_documentSearchResults"));
            var results = Field<TreeList>("treeListSearchFragments");
            Assert.Equal("Fragment: six", results.Nodes[0].Text);
            // Clicking the result opens item 8 and selects the match.
            Call("SearchResultClick", results, new TreeNodeMouseClickEventArgs(results.Nodes[0], MouseButtons.Left, 1, 0, 0));
            Assert.Equal("six", Pages.Find(8).RichEdit.SelectedText);
        }

        [Fact]
        public void NotePanelsCloseKeepingTheirTextAndShareTheHeight()
        {
            Open();
            OpenItems(5, 7);
            var note = Notes.Find(7);
            // Text typed into the note must still reach its file when the panel closes.
            Type(note.RichEdit, " kept");
            // The × takes the focus as a click on it does; the page is then selected as a click into it does.
            All(note.Panel).OfType<Button>().Single().Focus();
            note.Panel.Close();
            Assert.Equal(0, Notes.NotesCount);
            Assert.Contains("kept", BookService.DocumentText(note.FileName));
            Assert.True(note.Panel.IsDisposed);
            var page = Pages.Find(5).RichEdit;
            page.Select();
            // Once the panel is gone, the page can take the focus.
            Assert.True(page.Focused);
        }

        [Fact]
        public void RecentItemsAreKeptAndListedOnTheStartPage()
        {
            Open();
            // Opening 5 a second time does not list it twice; the list reads 5, then 6.
            OpenItems(5, 6, 5);
            Click("recentlyOpenedSave");
            Assert.Equal(new[] { 5, 6 }, new BookService().LoadViewModel().RecentTree.Select(i => i.ID));
            Call("RedrawRecentStartPageList");
            // The start page draws the list as link labels showing the items' captions.
            var links = All(Field<Control>("pictureEdit1")).OfType<LinkLabel>().ToList();
            Assert.Equal(new[] { "Scene one", "Scene two" }, links.Select(l => l.Text));
        }
    }

    public class PanelTests : FormTestBase
    {
        [Fact]
        public void SectionButtonsShowAndHideTheirPanels()
        {
            Open();
            Control left = Field<Control>("panelControlLeft"), right = Field<Control>("panelControlRight");
            // Each button's Down state is set before its click, as a user's toggle would set it,
            // since the handlers read it.
            Field<BarButtonItem>("documentBtn").Down = false;
            Click("ContentClick");
            Assert.False(left.Visible);
            Field<BarButtonItem>("fragmentsBtn").Down = true;
            Click("FragmentsClick");
            Assert.True(left.Visible);
            // Opening the fragments section releases the document button.
            Assert.False(Field<BarButtonItem>("documentBtn").Down);

            Field<BarButtonItem>("ResearchBtn").Down = true;
            Click("ResearchClick");
            Assert.True(right.Visible);
            Field<BarButtonItem>("smartEditBtn").Down = true;
            Click("smartEditOpenClick");
            // Smart edit and research share the right panel; opening one releases the other and
            // selects the smart edit ribbon page.
            Assert.False(Field<BarButtonItem>("ResearchBtn").Down);
            Assert.Same(Field<DevExpress.XtraBars.Ribbon.RibbonPage>("ribbonPageSmartEdit"), Field<DevExpress.XtraBars.Ribbon.RibbonControl>("ribbonControl1").SelectedPage);
            Field<BarButtonItem>("smartEditBtn").Down = false;
            Click("smartEditOpenClick");
            Assert.False(right.Visible);

            // After the restart the right panel stays closed and the fragments tree is still the
            // active left tree.
            Reopen();
            Assert.False(Field<Control>("panelControlRight").Visible);
            Assert.Same(Field<TreeList>("treeListFragments"), Call("GetActiveLeftTree"));
        }

        [Fact]
        public void SettingsApplyTheStartPageThemeTypingAndStatusBar()
        {
            Open();
            Action<Form> toggle = dialog =>
            {
                // Flips only these four check boxes, found by their labels; the others keep their
                // values.
                foreach (var box in All(dialog).OfType<CheckBox>().Where(b => new[] { "Show the start page", "Dark theme", "Smart quotes", "Scene word count in the status bar" }.Contains(b.Text)))
                {
                    box.Checked = !box.Checked;
                }

                Press("OK")(dialog);
            };
            Answer(toggle);
            Click("settingsClick");
            Assert.False(Field<DevExpress.XtraTab.XtraTabPage>("xtraTabStartPage").PageVisible);
            Assert.False(Field<Control>("ribbonPageGroupStartPage").Visible);
            Assert.True(Field<BarButtonItem>("mailingListBtn").Visible);
            Assert.Equal("Office 2016 Black", DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName);
            // The dark theme changes the skin and the start page background alike.
            Assert.Equal(System.Drawing.Color.FromArgb(38, 38, 38), Field<Control>("pictureEdit1").BackColor);
            Assert.False(Code.WordProcessorHelper.SmartQuotes);
            Assert.False(Field<Timer>("sceneWordCountTimer").Enabled);
            var saved = new SettingsService().LoadAppSettings();
            // All four changes are written to the saved app settings.
            Assert.True(saved.DarkTheme && !saved.ShowStartPage && !saved.SmartQuotes && !saved.SceneWordCount);

            Reopen();
            Assert.Equal(System.Drawing.Color.FromArgb(38, 38, 38), Field<Control>("pictureEdit1").BackColor);
            Assert.False(Field<DevExpress.XtraTab.XtraTabPage>("xtraTabStartPage").PageVisible);
            // The same toggle run again brings back the start page and the white background.
            Answer(toggle);
            Click("settingsClick");
            Assert.True(Field<DevExpress.XtraTab.XtraTabPage>("xtraTabStartPage").PageVisible);
            Assert.Equal(System.Drawing.Color.White, Field<Control>("pictureEdit1").BackColor);
        }

        [Fact]
        public void LiveSpellingTurnsBothCheckersAndIsKept()
        {
            Open();
            var mode = DevExpress.XtraSpellChecker.SpellCheckMode.AsYouType;
            // The starting mode is read rather than assumed, so the toggle is checked from either
            // state.
            bool before = Field<DevExpress.XtraSpellChecker.SpellChecker>("spellChecker1").SpellCheckMode == mode;
            Click("liveSpellingClick");
            Assert.Equal(!before, Field<DevExpress.XtraSpellChecker.SpellChecker>("spellChecker1").SpellCheckMode == mode);
            // The notes checker follows the main checker.
            Assert.Equal(!before, Field<DevExpress.XtraSpellChecker.SpellChecker>("spellCheckerNotes").SpellCheckMode == mode);
            Reopen();
            Assert.Equal(!before, Field<DevExpress.XtraSpellChecker.SpellChecker>("spellChecker1").SpellCheckMode == mode);
            // After a restart both the mode and the ribbon button show the kept setting.
            Assert.Equal(!before, Field<BarButtonItem>("liveSpellingBtn").Down);
        }
    }

    /// <summary>
    /// Commands that write outside the book or talk to the ApiServer fixture.
    /// </summary>
    public class BookCommandTests : FormTestBase, IClassFixture<ApiServer>
    {
        [Fact]
        public void BackupAndExportGoWhereTheUserChose()
        {
            string backups = NewFolder(), export = Path.Combine(NewFolder(), "book.txt");
            // The backup folder is saved in the settings before the window opens.
            Open(settings: s => s.BackupFolder = backups);
            // The backup shows two messages, each closed with OK.
            Answer(Press("OK"), Press("OK"));
            Click("backupClick");
            Assert.Single(Directory.GetFiles(backups, "*.zip"));

            Answer(dialog =>
            {
                // The save dialog's name box, which holds the default 'book', takes the export
                // path.
                All(dialog).OfType<ComboBox>().Single(c => c.Text == "book").Text = export;
                Press("Save")(dialog);
            }, Press("OK"));
            Click("singleDocumentClick");
            // The export is plain text, one line for each document of the sample.
            Assert.Equal(new[] { "one two three", "four five" }, File.ReadAllLines(export));
            // The chosen folder is kept as ExportFolder.
            Assert.Equal(Path.GetDirectoryName(export), new SettingsService().LoadAppSettings().ExportFolder);
        }

        [Fact]
        public void DailyStatsShowPerTypeWithTheirTotal()
        {
            Open(settings: s => s.DailyWordCount = true);
            Field<BarButtonItem>("barStatsBtn").Down = true;
            Click("statsClick");
            Assert.True(Field<Control>("panelControlRight").Visible);
            Click("refreshWordCountClick");
            // The total sits in the one Label inside the grid.
            var footer = Field<Control>("gridStats").Controls.OfType<Label>().Single();
            var combo = Field<ComboBox>("statsTypeCombo");
            // Index 0 counts the documents (5), 1 the fragments (1) and 2 both together (6).
            Assert.EndsWith(" 5", footer.Text);
            combo.SelectedIndex = 1;
            Assert.EndsWith(" 1", footer.Text);
            combo.SelectedIndex = 2;
            Assert.EndsWith(" 6", footer.Text);
            Assert.StartsWith("Total: ", footer.Text);
            // Set back to the first type.
            combo.SelectedIndex = 0;
        }

        [Fact]
        public void ChartsAreUploadedAndListed()
        {
            Open(settings: s => s.DailyWordCount = true);
            Click("chartClick");
            var chart = new BookService().GetAllCharts().Single();
            // The chart is saved in the book and can be fetched from the fixture's server by its
            // unique id.
            Assert.Contains(chart.UniqueId, new System.Net.WebClient().DownloadString("http://127.0.0.1:5081/api/charts/" + chart.UniqueId));

            string listed = null;
            // In the charts dialog, Open is pressed, then the same dialog's texts are read and it
            // is closed with Close.
            Answer(dialog =>
            {
                Press("Open")(dialog);
                Read(t => listed = t, "Close")(dialog);
            });
            Click("ConfigureCharts");
            Assert.Contains(chart.Caption, listed);
        }

        [Fact]
        public void UpdateCheckOffersTheNewerVersionAndKeepsTheDate()
        {
            string atStart = null, asked = null;
            // Both offers are declined with No.
            Answer(Read(t => atStart = t, "No"), Read(t => asked = t, "No"));
            // A stored date other than today makes the window check for updates as it opens.
            Open(settings: s => s.LastUpdatedDate = "never");
            Assert.StartsWith("Question|Yes|No", atStart);
            // The check stores today's date even though the offer was declined.
            Assert.Equal(DateTime.Now.ToShortDateString(), new SettingsService().LoadAppSettings().LastUpdatedDate);
            // Called again by hand, the check returns true here, where a newer version is offered.
            Assert.True((bool)Call("DoCheckForUpdates", false));
            Assert.StartsWith("Question|Yes|No", asked);
        }
    }
}
