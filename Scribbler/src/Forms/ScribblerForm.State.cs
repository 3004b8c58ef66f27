/*
 * Holds the main window's book state and ties its three item trees, the word-processor tabs and
 * the note panels to one view model loaded at construction. RestoreState runs once the window is
 * shown: it applies the settings, reopens the saved scenes and notes and selects the saved tab,
 * while _appLoading keeps that reopening out of the recent list. Tree clicks, start-page links and
 * search results all go through OpenItem, which reuses an open page or opens and wires a new one.
 * SetActivePage and the Enter handler from Watch keep _activeItem, the caption and the buttons in
 * step with the editor in use. On closing, PerformSave writes the changed pages and the layout
 * goes back into the project and app settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AtomicBiz;
using AtomicBiz.View_Models;
using AtomicConst;
using AtomicService;
using AtomicService.Interface;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraSpellChecker;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Scribbler.Code;
using Scribbler.Code.Managers;
using Scribbler.Code.Notes;

namespace Scribbler.Forms
{
    /// <summary>
    /// The main window's state: the book's view model, the open pages and notes, and the panels.
    /// </summary>
    public partial class ScribblerForm
    {
        /// <summary>
        /// Skin name that both selects the dark theme in RestoreState and is matched by DarkTheme,
        /// so the two must stay the same string.
        /// </summary>
        private const string DarkSkin = "Office 2016 Black";

        private readonly IBookService _bookService;
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// Loaded once per window; the trees are bound to its lists, and the recent list and word
        /// count are saved from it on close.
        /// </summary>
        private readonly ScribblerViewModel _viewModel;
        private readonly DocumentPages _wpPages;
        private readonly NotePanels _notePanels;
        private readonly TreeListViewState _docsTreeViewState;
        private readonly TreeListViewState _fragsTreeViewState;
        private readonly TreeListViewState _researchTreeViewState;
        /// <summary>
        /// Last results per section from FindInProject, kept as the search trees' data sources.
        /// </summary>
        private List<SearchItemViewModel> _documentSearchResults;
        private List<SearchItemViewModel> _fragmentsSearchResults;
        private List<SearchItemViewModel> _researchSearchResults;
        private List<DailyStatsViewModel> _DailyStats;
        /// <summary>
        /// The item the caption names: a scene when its tab is selected or its editor entered, a
        /// note when opened or entered; it can be null.
        /// </summary>
        private TreeItemViewModel _activeItem;
        private DocumentPage _activePage;
        /// <summary>
        /// True only while RestoreState runs, so items reopened from settings don't count as
        /// recently opened.
        /// </summary>
        private bool _appLoading;
        /// <summary>
        /// While set, SetActivePage leaves the tree focus where it is.
        /// </summary>
        private bool _deletingItem;
        private bool _leftSectionClosedOnStart;
        private bool _rightSectionClosedOnStart;
        private bool _firstOpenDocument;
        private bool _firstOpenFragments;
        private bool _firstOpenResearch;
        private XtraTabPage _tabDragPage;
        private XtraTabPage _tabDragPreviousPage;
        private Point _tabDragPt;

        /// <summary>
        /// The three trees are bound straight to the view model's lists, so changes to those lists
        /// show up after a refresh of the tree.
        /// </summary>
        public ScribblerForm(IBookService bookService, ISettingsService settingsService)
        {
            InitializeComponent();
            _bookService = bookService;
            _settingsService = settingsService;
            _viewModel = _bookService.LoadViewModel();
            _wpPages = new DocumentPages(xtraTabControlWordProcessor);
            _notePanels = new NotePanels(xtraTabPageNotes, dockManager1);
            _docsTreeViewState = new TreeListViewState(treeListManuscript);
            _fragsTreeViewState = new TreeListViewState(treeListFragments);
            _researchTreeViewState = new TreeListViewState(treeListResearch);
            treeListManuscript.DataSource = _viewModel.ContentTree;
            treeListFragments.DataSource = _viewModel.FragmentsTree;
            treeListResearch.DataSource = _viewModel.ResearchTree;
        }

        /// <summary>
        /// True only while the current skin is exactly DarkSkin; the links on the start page use it
        /// to pick their colour.
        /// </summary>
        private bool DarkTheme => UserLookAndFeel.Default.SkinName == DarkSkin;

        /// <summary>
        /// The panels report themselves visible only once the window shows, so the book's state
        /// is restored here, then the daily update check runs.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            RestoreState();
            // The last update date is kept as a short date string, so the check runs on the first
            // show of each day, and on any run where the stored value is empty or in another date
            // format.
            if (_settingsService.LoadAppSettings().LastUpdatedDate != DateTime.Now.ToShortDateString())
            {
                DoCheckForUpdates(true);
            }
        }

        private void RestoreState()
        {
            // OpenItem reads this flag, so it is set before any item is reopened and cleared only
            // at the end.
            _appLoading = true;
            AppSettings appSettings = _settingsService.LoadAppSettings();
            ProjectSettings projectSettings = _settingsService.LoadProjectSettings();
            WordProcessorHelper.ZoomFactor = appSettings.DocumentZoomFactor;
            WordProcessorHelper.SmartQuotes = appSettings.SmartQuotes;
            WordProcessorHelper.EmDashes = appSettings.EmDashes;
            UserLookAndFeel.Default.SetSkinStyle(appSettings.DarkTheme ? DarkSkin : "Office 2013");
            // Applied right after the skin is chosen so the skin-dependent look matches the saved
            // theme.
            SetUpDarkSkin(true);
            ToggleStartPage(appSettings);
            SetDailyWordCountButtonType();
            sceneWordCountTimer.Enabled = appSettings.SceneWordCount;
            wordCountText.Visibility = appSettings.SceneWordCount ? BarItemVisibility.Always : BarItemVisibility.Never;
            saveDocsTimer.Enabled = recentlyOpenedTimer.Enabled = dailyWordCountTimer.Enabled = true;

            spellChecker1.SpellCheckMode = spellCheckerNotes.SpellCheckMode = projectSettings.SpellingAsYouType ? SpellCheckMode.AsYouType : SpellCheckMode.OnDemand;
            liveSpellingBtn.Down = projectSettings.SpellingAsYouType;

            // A saved width of zero or less keeps the designer width; a saved width of 250 sets
            // the panel to 250.
            panelControlLeft.Width = projectSettings.LeftSectionWidth > 0 ? projectSettings.LeftSectionWidth : panelControlLeft.Width;
            panelControlRight.Width = projectSettings.RightSectionWidth > 0 ? projectSettings.RightSectionWidth : panelControlRight.Width;
            xtraTabControlLeft.SelectedTabPage = projectSettings.OpenLeftSection == ItemSection.Fragment ? xtraTabPageFragments : xtraTabPageManuscript;
            // The notes tab opens on start only when at least one note was open at the last close;
            // otherwise research is shown.
            xtraTabControlRight.SelectedTabPage = projectSettings.OpenNotes.Any() ? xtraTabPageNotes : xtraTabPageResearchRight;
            panelControlLeft.Visible = splitterControl1.Visible = projectSettings.LeftSectionOpen;
            panelControlRight.Visible = splitterControl2.Visible = projectSettings.RightSectionOpen;
            // Recorded from the saved settings before any panel is shown by opening a note.
            _leftSectionClosedOnStart = !projectSettings.LeftSectionOpen;
            _rightSectionClosedOnStart = !projectSettings.RightSectionOpen;
            // Every node of the three trees is expanded so that SetActivePage can find the node of
            // any reopened scene.
            DoExpandForTree(treeListManuscript);
            DoExpandForTree(treeListFragments);
            DoExpandForTree(treeListResearch);
            _firstOpenDocument = _firstOpenFragments = _firstOpenResearch = true;

            // Scenes are reopened first, then notes; ids missing from all three trees give null
            // and are skipped by OpenItem.
            foreach (int id in projectSettings.OpenItems.Concat(projectSettings.OpenNotes))
            {
                OpenItem(FindItem(id));
            }

            // Each OpenItem selected its own tab, so the saved active tab is chosen again after
            // all are open; an id of 0 or of a closed item finds nothing and the last opened tab
            // stays selected.
            var activePage = _wpPages.Find(projectSettings.ActiveItemId);
            if (activePage != null)
            {
                xtraTabControlWordProcessor.SelectedTabPage = activePage.TabPage;
            }

            SetActivePage();
            SetStateOfLeftSectionButtons();
            SetStateOfRightSectionButtons();
            RedrawRecentStartPageList();
            _appLoading = false;
        }

        /// <summary>
        /// Saves the book's documents and state: the open items and notes, the active item, the
        /// panels, live spelling, the zoom, the recent items and the book's word count.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Failures are logged and swallowed, so the window always closes even when saving or
            // writing settings throws.
            base.OnFormClosing(e);
            try
            {
                PerformSave();
                ProjectSettings projectSettings = _settingsService.LoadProjectSettings();
                // Tab order is kept, which becomes the reopening order in RestoreState; tabs with
                // no page object are left out.
                projectSettings.OpenItems = xtraTabControlWordProcessor.TabPages.Select(p => _wpPages.GetPage(p)).Where(p => p != null).Select(p => p.PageItemDetails.ID).ToList();
                projectSettings.OpenNotes = _notePanels.All.Select(n => n.PageItemDetails.ID).ToList();
                // 0 stands for no active scene, which RestoreState then finds no page for.
                projectSettings.ActiveItemId = _wpPages.ActivePage?.PageItemDetails.ID ?? 0;
                projectSettings.LeftSectionOpen = panelControlLeft.Visible;
                projectSettings.RightSectionOpen = panelControlRight.Visible;
                projectSettings.OpenLeftSection = xtraTabControlLeft.SelectedTabPage == xtraTabPageFragments ? ItemSection.Fragment : ItemSection.Manuscript;
                projectSettings.LeftSectionWidth = panelControlLeft.Width;
                projectSettings.RightSectionWidth = panelControlRight.Width;
                projectSettings.SpellingAsYouType = spellChecker1.SpellCheckMode == SpellCheckMode.AsYouType;
                _settingsService.SaveProjectSettings(projectSettings);

                AppSettings appSettings = _settingsService.LoadAppSettings();
                appSettings.DocumentZoomFactor = WordProcessorHelper.ZoomFactor;
                _settingsService.SaveAppSettings(appSettings);
                _bookService.UpdateRecentlyOpened(_viewModel.RecentTree);
                Book.GetInstance().UpdateAtomicFile(_bookService.GetTotalWordCount(_viewModel.ContentTree).WordCount, _viewModel.BookName);
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        private TreeItemViewModel FindItem(int id)
        {
            // Searches manuscript, fragments and research in that order and returns the first item
            // with the id, or null when none has it.
            return _viewModel.ContentTree.Concat(_viewModel.FragmentsTree).Concat(_viewModel.ResearchTree).FirstOrDefault(i => i.ID == id);
        }

        /// <summary>
        /// A scene opens in a tab, a note in a note panel; other items open nothing.
        /// </summary>
        private void OpenItem(TreeItemViewModel item)
        {
            // Null and any type but scene or note are ignored, which lets callers pass FindItem
            // results unchecked.
            if (item == null || (item.ItemType != ItemType.Scene && item.ItemType != ItemType.Note))
            {
                return;
            }

            AppSettings appSettings = _settingsService.LoadAppSettings();
            if (item.ItemType == ItemType.Scene)
            {
                // An already open scene is only selected; a new page gets the default font and is
                // wired once through Watch, so its handlers are never added twice.
                var page = _wpPages.Find(item.ID) ?? Watch(_wpPages.OpenPage(item, _bookService.GetFileName(item), new Font(appSettings.DefaultFont, appSettings.DefaultFontSize)));
                xtraTabControlWordProcessor.SelectedTabPage = page.TabPage;
            }
            else
            {
                // A note shows the notes tab, opens the right panel, takes focus and becomes the
                // active item at once, since selecting a note changes no word-processor tab.
                var note = _notePanels.Find(item.ID) ?? Watch(_notePanels.OpenNote(item, _bookService.GetFileName(item), new Font(appSettings.DefaultFontNotes, appSettings.DefaultFontSizeNotes)));
                xtraTabControlRight.SelectedTabPage = xtraTabPageNotes;
                MakeRightPanelVisible();
                SetStateOfRightSectionButtons();
                note.RichEdit.Focus();
                _activeItem = item;
                UpdateCaption();
            }

            if (!_appLoading)
            {
                // Only opens by the user reach the recent list; restored items are skipped.
                _bookService.UpdateRecentlyOpened(_viewModel.RecentTree, item, AtomicAction.Open);
            }
        }

        /// <summary>
        /// Wires a newly opened page so that entering its editor makes its item active and
        /// refreshes the caption and buttons; returns the same page to allow chaining.
        /// </summary>
        private DocumentPage Watch(DocumentPage page)
        {
            page.RichEdit.MouseDown += (s, e) => RichEditMouseDown();
            page.RichEdit.Enter += (s, e) =>
            {
                _activeItem = page.PageItemDetails;
                UpdateCaption();
                DoEnable();
            };
            return page;
        }

        private static TreeItemViewModel ClickedItem(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Null when the clicked node's record is not a tree item, which OpenItem then ignores.
            return ((TreeList)sender).GetDataRecordByNode(e.Node as TreeListNode) as TreeItemViewModel;
        }

        private void TreeNodeClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The setting is read on every click, so exactly one of the single-click and
            // double-click handlers opens items, and a change applies at once.
            if (e.Button == MouseButtons.Left && _settingsService.LoadAppSettings().SingleClickOpen)
            {
                OpenItem(ClickedItem(sender, e));
            }
        }

        private void TreeNodeDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Left && !_settingsService.LoadAppSettings().SingleClickOpen)
            {
                OpenItem(ClickedItem(sender, e));
            }
        }

        private void TreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            DoEnable();
        }

        private void WordProcessorPageChanged(object sender, EventArgs e)
        {
            SetActivePage();
        }

        private TreeList GetActiveLeftTree()
        {
            // Focus in the research tree wins; otherwise the left tab decides, and any tab but
            // fragments, search included, yields the manuscript tree.
            if (treeListResearch.ContainsFocus)
            {
                return treeListResearch;
            }

            return xtraTabControlLeft.SelectedTabPage == xtraTabPageFragments ? treeListFragments : treeListManuscript;
        }

        /// <summary>
        /// The selected tab's scene becomes the active page and item, and its node is focused,
        /// unless the tab changed because its scene was being deleted.
        /// </summary>
        private void SetActivePage()
        {
            _activePage = _wpPages.ActivePage;
            if (_activePage != null)
            {
                _activeItem = _activePage.PageItemDetails;
                var tree = GetActiveLeftTree();
                // The node is matched by reference to the page's item, so only a node bound to
                // that same object is found.
                var node = tree.GetNodeList().FirstOrDefault(n => tree.GetDataRecordByNode(n) == _activeItem);
                if (!_deletingItem && node != null)
                {
                    tree.FocusedNode = node;
                }
            }
            else if (_activeItem?.ItemType != ItemType.Note)
            {
                _activeItem = null;
            }

            UpdateCaption();
            DoEnable();
            SetCurrentSceneWordCount();
        }

        /// <summary>
        /// Saves every open scene and note that changed; false when one could not be saved.
        /// </summary>
        private bool PerformSave()
        {
            try
            {
                bool saved = false;
                // Every open scene and note is tried; |= unlike || still calls Save after an
                // earlier page reported a change.
                foreach (var page in _wpPages.All.Concat(_notePanels.All))
                {
                    saved |= page.Save();
                }

                // The book is marked as modified only when at least one page reported a change.
                if (saved)
                {
                    Book.GetInstance().UpdateAtomicFileModified();
                }

                // True whenever no exception escaped, whether or not anything changed; false only
                // after a logged exception.
                return true;
            }
            catch (Exception err)
            {
                Logger.LogException(err);
                return false;
            }
        }

        private void RefreshTree()
        {
            // Only the tree GetActiveLeftTree picks is refreshed; the others keep their current
            // display.
            GetActiveLeftTree().RefreshDataSource();
        }

        private void DoExpandForTree(TreeList tree)
        {
            tree.ExpandAll();
        }

        private void UpdateCaption()
        {
            // With an active item called Intro in a book called Draft the caption reads "Intro -
            // Draft - Scribbler"; without one, "Draft - Scribbler".
            Text = _activeItem == null ? string.Format("{0} - Scribbler", _viewModel.BookName) : string.Format("{0} - {1} - Scribbler", _activeItem.Caption, _viewModel.BookName);
        }

        private void DoEnable()
        {
            var tree = GetActiveLeftTree();
            pageWordCountBtn.Enabled = _wpPages.ActivePage != null;
            // Paste is also allowed with no scene tab when a note is the active item, matching the
            // editor PerformPasteSpecial chooses.
            pastePlainTextBtn.Enabled = _wpPages.ActivePage != null || _activeItem?.ItemType == ItemType.Note;
            // Root nodes, at level 0, can never be deleted; only focused nodes below them enable
            // delete.
            deleteItemBtn.Enabled = tree.FocusedNode != null && tree.FocusedNode.Level > 0;
        }

        private static bool Shows(Control panel, XtraTabControl tabs, XtraTabPage page)
        {
            // A section button is down only when its panel is visible and its tab is selected, so
            // a hidden panel leaves all its buttons up.
            return panel.Visible && tabs.SelectedTabPage == page;
        }

        private void SetStateOfLeftSectionButtons()
        {
            documentBtn.Down = Shows(panelControlLeft, xtraTabControlLeft, xtraTabPageManuscript);
            fragmentsBtn.Down = Shows(panelControlLeft, xtraTabControlLeft, xtraTabPageFragments);
            SearchAllBtn.Down = Shows(panelControlLeft, xtraTabControlLeft, xtraTabPageSearch);
        }

        private void SetStateOfRightSectionButtons()
        {
            ResearchBtn.Down = Shows(panelControlRight, xtraTabControlRight, xtraTabPageResearchRight);
            notesBtn.Down = Shows(panelControlRight, xtraTabControlRight, xtraTabPageNotes);
            barStatsBtn.Down = Shows(panelControlRight, xtraTabControlRight, tabPageStats);
            smartEditBtn.Down = Shows(panelControlRight, xtraTabControlRight, SmartEdit);
        }

        private void LeftPageChanged(object sender, EventArgs e)
        {
            SetStateOfLeftSectionButtons();
        }

        private void RightPageChanged(object sender, EventArgs e)
        {
            SetStateOfRightSectionButtons();
        }

        /// <summary>
        /// The recently opened items as links on the start page, below its label.
        /// </summary>
        private void RedrawRecentStartPageList()
        {
            // Copied to a list first because disposing a link removes it from the Controls
            // collection being looped over.
            foreach (var link in pictureEdit1.Controls.OfType<LinkLabel>().ToList())
            {
                link.Dispose();
            }

            // Links start 12 pixels below the label and each sits 24 lower; with the label's
            // bottom at 100 they land at 112, 136 and 160.
            int top = recentLabel.Bottom + 12;
            foreach (var item in _viewModel.RecentTree)
            {
                var link = new LinkLabel { Text = item.Caption, AutoSize = true, Location = new Point(recentLabel.Left, top) };
                link.LinkColor = DarkTheme ? Color.FromArgb(120, 170, 255) : Color.FromArgb(0, 90, 200);
                // Each link opens its own item, since the foreach variable is new on every pass.
                link.Click += (s, e) => OpenItem(item);
                pictureEdit1.Controls.Add(link);
                top += 24;
            }
        }

        private void SetCurrentSceneWordCount()
        {
            var page = _wpPages.ActivePage;
            // The n0 format groups thousands without decimals, so 12345 words show as "Words:
            // 12,345" under an English culture; no tab leaves the text empty.
            wordCountText.Caption = page == null ? string.Empty : string.Format("Words: {0:n0}", StringsHelper.WordCount(page.RichEdit.Text));
        }

        private void SceneWordCountTick(object sender, EventArgs e)
        {
            SetCurrentSceneWordCount();
        }

        private void PerformPasteSpecial()
        {
            // A note's editor is chosen when a note is the active item, otherwise the selected
            // scene's; if neither is open nothing is pasted.
            var editor = (_activeItem?.ItemType == ItemType.Note ? _notePanels.Find(_activeItem.ID) : _wpPages.ActivePage)?.RichEdit;
            if (editor != null && Clipboard.ContainsText())
            {
                // Only the clipboard's plain text replaces the selection, so formatting is
                // dropped.
                editor.SelectedText = Clipboard.GetText();
            }
        }

        private void DoFindInProjectAction()
        {
            xtraTabControlLeft.SelectedTabPage = xtraTabPageSearch;
            MakeLeftPanelVisible();
            ActiveControl = searchBox;
        }

        private void SearchBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Marks the Enter key handled so it is not passed on as a key press to the search
                // box.
                e.SuppressKeyPress = true;
                FindInProject(searchBox.Text);
            }
        }

        /// <summary>
        /// Finds the text in the book's scenes and notes, the first place in each paragraph, per section.
        /// </summary>
        private void FindInProject(string text)
        {
            // Open pages are saved first because the search reads each item's text through its
            // file name, not from the editors.
            PerformSave();
            _documentSearchResults = Search(_viewModel.ContentTree, text);
            _fragmentsSearchResults = Search(_viewModel.FragmentsTree, text);
            _researchSearchResults = Search(_viewModel.ResearchTree, text);
            treeListSearchDocument.DataSource = _documentSearchResults;
            treeListSearchFragments.DataSource = _fragmentsSearchResults;
            treeListSearchResearch.DataSource = _researchSearchResults;
        }

        private List<SearchItemViewModel> Search(List<TreeItemViewModel> items, string text)
        {
            var results = new List<SearchItemViewModel>();
            // A null, empty or whitespace search matches no items and gives an empty list; only
            // scenes and notes are read.
            foreach (var item in items.Where(i => !string.IsNullOrWhiteSpace(text) && (i.ItemType == ItemType.Scene || i.ItemType == ItemType.Note)))
            {
                var paragraphs = BookService.DocumentText(_bookService.GetFileName(item)).Split('\n');
                for (int i = 0; i < paragraphs.Length; i++)
                {
                    // Only the first match in each paragraph is recorded, compared ignoring case
                    // under the current culture.
                    int at = paragraphs[i].IndexOf(text, StringComparison.CurrentCultureIgnoreCase);
                    if (at >= 0)
                    {
                        // The extract starts up to 30 characters before the match: a match at 50
                        // starts it at 20, one at 10 starts it at 0.
                        string extract = paragraphs[i].Substring(Math.Max(0, at - 30)).Truncate(80);
                        // ParagraphId is the paragraph's index after splitting on newline
                        // characters, and StartInParagraph is the match's offset inside it;
                        // SearchResultClick relies on both.
                        results.Add(new SearchItemViewModel { TreeItem = item, SearchValue = text, ParagraphId = i, StartInParagraph = at, Extract = string.Format("{0}: {1}", item.Caption, extract) });
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Opens the result's item with the found text selected.
        /// </summary>
        private void SearchResultClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (((TreeList)sender).GetDataRecordByNode(e.Node as TreeListNode) is SearchItemViewModel result)
            {
                OpenItem(result.TreeItem);
                var editor = (_wpPages.Find(result.TreeItem.ID) ?? _notePanels.Find(result.TreeItem.ID))?.RichEdit;
                if (editor != null)
                {
                    // Each earlier paragraph adds its length plus 1 for its newline: with
                    // paragraphs "abc" and "de", paragraph 2 and start 4 give 4 + 3 + 4 = 11. The
                    // offset matches only when the editor's text splits into the same paragraphs
                    // as the searched text.
                    editor.Select(editor.Text.Split('\n').Take(result.ParagraphId).Sum(p => p.Length + 1) + result.StartInParagraph, result.SearchValue.Length);
                    editor.Focus();
                }
            }
        }
    }
}
